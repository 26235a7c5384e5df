using Prism.Ioc;
using Prism.Modularity;
using SelvoTix.Essentials.Enums;
using SelvoTix.Essentials.Services;
using SelvoTix.LibraryExplorer.ViewModels;

namespace SelvoTix.LibraryExplorer;

public class LibraryExplorerModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry) => containerRegistry.RegisterSingleton<LibraryExplorerViewModel>();

    public void OnInitialized(IContainerProvider containerProvider) =>
        containerProvider.Resolve<IDockService>().RegisterTool(containerProvider.Resolve<LibraryExplorerViewModel>(), DockShowLocation.Left);
}
