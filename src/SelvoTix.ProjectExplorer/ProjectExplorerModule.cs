/*
 * Plugs the project explorer into the app. The service and the view model are registered as
 * singletons. Once the module starts, the view model is docked as a tool on the left and given New
 * Project and Open Project items in the File menu. It also serves as the data context of a toolbar
 * extension in the main window's round toolbar.
 */
using Avalonia.Input;
using CommunityToolkit.Mvvm.Input;
using Prism.Ioc;
using Prism.Modularity;
using SelvoTix.Essentials.Enums;
using SelvoTix.Essentials.Models;
using SelvoTix.Essentials.Services;
using SelvoTix.Essentials.ViewModels;
using SelvoTix.ProjectExplorer.Services;
using SelvoTix.ProjectExplorer.ViewModels;
using SelvoTix.ProjectExplorer.Views;

namespace SelvoTix.ProjectExplorer;

public class ProjectExplorerModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterSingleton<IProjectExplorerService, ProjectExplorerService>();
        containerRegistry.RegisterSingleton<ProjectExplorerViewModel>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
        var explorer = containerProvider.Resolve<ProjectExplorerViewModel>();
        var windowService = containerProvider.Resolve<IWindowService>();
        containerProvider.Resolve<IDockService>().RegisterTool(explorer, DockShowLocation.Left);
        // Ctrl+Shift+N creates a project and Ctrl+O, on the next item, opens one; both commands
        // run the view model's async methods.
        windowService.RegisterMenuItem("_File", new MenuItemViewModel("_New Project")
        {
            Command = new AsyncRelayCommand(explorer.NewProjectAsync), InputGesture = new KeyGesture(Key.N, KeyModifiers.Control | KeyModifiers.Shift)
        });
        windowService.RegisterMenuItem("_File", new MenuItemViewModel("_Open Project")
        {
            Command = new AsyncRelayCommand(explorer.OpenProjectAsync), InputGesture = new KeyGesture(Key.O, KeyModifiers.Control)
        });
        // The factory ignores its argument and builds a new toolbar control on each call, all
        // bound to the same explorer.
        windowService.GetUiExtensions("MainWindowRoundToolBar")
            .Add(new UiExtension(_ => new ProjectExplorerMainWindowToolBarExtension { DataContext = explorer }));
    }
}
