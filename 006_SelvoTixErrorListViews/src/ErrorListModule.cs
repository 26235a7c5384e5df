using Prism.Ioc;
using Prism.Modularity;
using SelvoTix.ErrorList.Services;
using SelvoTix.ErrorList.ViewModels;
using SelvoTix.Essentials.Enums;
using SelvoTix.Essentials.Services;

namespace SelvoTix.ErrorList;

public class ErrorListModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterSingleton<IErrorService, ErrorService>();
        containerRegistry.RegisterSingleton<ErrorListViewModel>();
    }

    public void OnInitialized(IContainerProvider containerProvider) =>
        containerProvider.Resolve<IDockService>().RegisterTool(containerProvider.Resolve<ErrorListViewModel>(), DockShowLocation.Bottom);
}
