using Prism.Ioc;
using Prism.Modularity;
using SelvoTix.Essentials.Enums;
using SelvoTix.Essentials.Services;
using SelvoTix.SearchList.ViewModels;

namespace SelvoTix.SearchList;

public class SearchListModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry) => containerRegistry.RegisterSingleton<SearchListViewModel>();

    public void OnInitialized(IContainerProvider containerProvider) =>
        containerProvider.Resolve<IDockService>().RegisterTool(containerProvider.Resolve<SearchListViewModel>(), DockShowLocation.Bottom);
}
