using Prism.Ioc;
using Prism.Modularity;
using SelvoTix.Essentials.Enums;
using SelvoTix.Essentials.Services;

namespace SelvoTix.Essentials.ViewModels;

/// <summary>A part that adds one dock tool: its view model, registered once and shown at the given place.</summary>
public class ToolModule<TTool>(DockShowLocation location) : IModule where TTool : ExtendedTool
{
    public virtual void RegisterTypes(IContainerRegistry containerRegistry) => containerRegistry.RegisterSingleton<TTool>();

    public virtual void OnInitialized(IContainerProvider containerProvider) =>
        containerProvider.Resolve<IDockService>().RegisterTool(containerProvider.Resolve<TTool>(), location);
}
