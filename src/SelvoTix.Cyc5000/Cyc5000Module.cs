/*
 * Adds nothing to the container. Once initialized, it registers a "CYC5000" FPGA package whose
 * factory returns a new Cyc5000Fpga on each call.
 */
using Prism.Ioc;
using Prism.Modularity;
using SelvoTix.UniversalFpgaProjectSystem.Fpga;
using SelvoTix.UniversalFpgaProjectSystem.Services;

namespace SelvoTix.Cyc5000;

public class Cyc5000Module : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    public void OnInitialized(IContainerProvider containerProvider) =>
        containerProvider.Resolve<FpgaService>().RegisterFpgaPackage(new FpgaPackage("CYC5000", () => new Cyc5000Fpga()));
}
