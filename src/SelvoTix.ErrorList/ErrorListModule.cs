using Prism.Ioc;
using SelvoTix.ErrorList.Services;
using SelvoTix.ErrorList.ViewModels;
using SelvoTix.Essentials.Enums;
using SelvoTix.Essentials.Services;
using SelvoTix.Essentials.ViewModels;

namespace SelvoTix.ErrorList;

public class ErrorListModule() : ToolModule<ErrorListViewModel>(DockShowLocation.Bottom)
{
    public override void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterSingleton<IErrorService, ErrorService>();
        // Adds the error service to what the base class registers for the Error List tool, which
        // docks at the bottom.
        base.RegisterTypes(containerRegistry);
    }
}
