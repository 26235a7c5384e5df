using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using CommunityToolkit.Mvvm.Input;
using Prism.Ioc;
using Prism.Modularity;
using SelvoTix.Core.Services;
using SelvoTix.Core.ViewModels.DockViews;
using SelvoTix.Core.ViewModels.Windows;
using SelvoTix.Core.Views.Windows;
using SelvoTix.Essentials.Controls;
using SelvoTix.Essentials.Services;
using SelvoTix.Essentials.ViewModels;

namespace SelvoTix.Core.Launcher;

public class App(params IModule[] modules) : Application
{
    public App() : this([])
    {
    }

    public override void Initialize() => AvaloniaXamlLoader.Load(this);

    /// <summary>
    /// Builds the container: Core's services, then each module's types, then the main menu and what the
    /// modules add when they are initialized.
    /// </summary>
    public IContainerProvider Compose(IPaths paths)
    {
        var container = new Container();
        container.RegisterInstance(paths);
        container.RegisterSingleton<IWindowService, WindowService>();
        container.RegisterSingleton<IDockService, DockService>();
        container.RegisterSingleton<IApplicationStateService, ApplicationStateService>();
        container.RegisterSingleton<MainWindowViewModel>();
        foreach (var module in modules) module.RegisterTypes(container);
        ContainerLocator.SetContainerExtension(container);

        var windowService = container.Resolve<IWindowService>();
        foreach (var top in new[] { "_File", "_View", "_Help" })
            windowService.MainMenu.Add(new MenuItemViewModel(top) { Items = [] });
        foreach (var module in modules) module.OnInitialized(container);

        var dockService = container.Resolve<IDockService>();
        windowService.RegisterMenuItem("_File", new MenuItemViewModel("_Save")
        {
            Command = new RelayCommand(() => (dockService.CurrentDocument as EditViewModel)?.Save()),
            InputGesture = new KeyGesture(Key.S, KeyModifiers.Control)
        });
        windowService.RegisterMenuItem("_File", new MenuItemViewModel("E_xit")
        {
            Command = new RelayCommand(() => (ApplicationLifetime as IClassicDesktopStyleApplicationLifetime)?.Shutdown())
        });
        windowService.RegisterMenuItem("_Help", new MenuItemViewModel("_About")
        {
            Command = new RelayCommand(() => windowService.Show(new AboutView { DataContext = container.Resolve<AboutViewModel>() }))
        });
        return container;
    }

    public static MainView CreateMainView(IContainerProvider container)
    {
        var view = new MainView { DataContext = container.Resolve<MainWindowViewModel>() };
        container.Resolve<WindowService>().MainView = view;
        return view;
    }

    public override void OnFrameworkInitializationCompleted()
    {
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            var container = Compose(new Paths());
            var window = new AdvancedWindow(new FlexibleWindow
            {
                Title = "SelvoTix Studio", Icon = container.Resolve<IPaths>().AppIconPath, PrefWidth = 1280, PrefHeight = 800,
                WindowStartupLocation = WindowStartupLocation.CenterScreen, Content = CreateMainView(container)
            });
            AddKeyBindings(window, container.Resolve<IWindowService>().MainMenu);
            desktop.MainWindow = window;
        }
        base.OnFrameworkInitializationCompleted();
    }

    /// <summary>The gestures that menu entries show work as key bindings of the window.</summary>
    private static void AddKeyBindings(Window window, IEnumerable<MenuItemViewModel> items)
    {
        foreach (var item in items)
        {
            if (item is { InputGesture: { } gesture, Command: { } command })
                window.KeyBindings.Add(new KeyBinding { Gesture = gesture, Command = command, CommandParameter = item.CommandParameter });
            AddKeyBindings(window, item.Items ?? []);
        }
    }
}
