using Prism.Ioc;
using Prism.Modularity;
using SelvoTix.Essentials.Enums;
using SelvoTix.Essentials.Services;
using SelvoTix.TerminalManager.ViewModels;

namespace SelvoTix.TerminalManager;

public class TerminalManagerModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry) => containerRegistry.RegisterSingleton<TerminalManagerViewModel>();

    public void OnInitialized(IContainerProvider containerProvider) =>
        containerProvider.Resolve<IDockService>().RegisterTool(containerProvider.Resolve<TerminalManagerViewModel>(), DockShowLocation.Bottom);
}
