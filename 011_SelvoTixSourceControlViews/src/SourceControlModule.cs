using Prism.Ioc;
using Prism.Modularity;
using SelvoTix.Essentials.Enums;
using SelvoTix.Essentials.Services;
using SelvoTix.SourceControl.ViewModels;

namespace SelvoTix.SourceControl;

public class SourceControlModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry) => containerRegistry.RegisterSingleton<SourceControlViewModel>();

    public void OnInitialized(IContainerProvider containerProvider) =>
        containerProvider.Resolve<IDockService>().RegisterTool(containerProvider.Resolve<SourceControlViewModel>(), DockShowLocation.Left);
}
