using Prism.Ioc;
using Prism.Modularity;
using SelvoTix.Essentials.Services;
using SelvoTix.UniversalFpgaProjectSystem.Models;

namespace SelvoTix.UniversalFpgaProjectSystem;

public class UniversalFpgaProjectSystemModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
        containerProvider.Resolve<IProjectExplorerService>()
            .RegisterProjectType(".fpgaproj", path => new UniversalFpgaProjectRoot(path));
    }
}
