/*
 * Registers one shared command store and, once the container is built, adds a "Command Palette"
 * entry to the View menu, bound to Ctrl+Shift+P. The entry opens the palette window with a view
 * model resolved anew each time it runs.
 */
using Avalonia.Input;
using CommunityToolkit.Mvvm.Input;
using Prism.Ioc;
using Prism.Modularity;
using SelvoTix.ApplicationCommands.Services;
using SelvoTix.ApplicationCommands.ViewModels;
using SelvoTix.ApplicationCommands.Views;
using SelvoTix.Essentials.Services;
using SelvoTix.Essentials.ViewModels;

namespace SelvoTix.ApplicationCommands;

public class ApplicationCommandsModule : IModule
{
    /// <summary>
    /// Singleton, so the launcher, which fills the list, and the palette, which reads it, use the
    /// same command list.
    /// </summary>
    public void RegisterTypes(IContainerRegistry containerRegistry) =>
        containerRegistry.RegisterSingleton<IApplicationCommandService, ApplicationCommandService>();

    public void OnInitialized(IContainerProvider containerProvider)
    {
        var windowService = containerProvider.Resolve<IWindowService>();
        // If "_View" is not yet a top menu, RegisterMenuItem creates it.
        windowService.RegisterMenuItem("_View", new MenuItemViewModel("Command _Palette")
        {
            Command = new RelayCommand(() => windowService.Show(new CommandManagerView { DataContext = containerProvider.Resolve<CommandManagerViewModel>() })),
            InputGesture = new KeyGesture(Key.P, KeyModifiers.Control | KeyModifiers.Shift)
        });
    }
}
