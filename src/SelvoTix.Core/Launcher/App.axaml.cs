/*
 * Starts the desktop app. It builds the container and registers the settings and the File, View
 * and Help menus. Each module then adds its types and later its menu items, and every menu item
 * that has a command is copied into the command list the palette shows. The order matters: all
 * types are registered before anything is resolved. Menu items are copied only after every
 * module's OnInitialized has run, and items added after Compose returns are not copied. The main
 * view gets a key binding for each command that has a gesture, and the hosting window gets the
 * same bindings.
 */
using System.ComponentModel;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using Avalonia.Media;
using Avalonia.Styling;
using CommunityToolkit.Mvvm.Input;
using Prism.Ioc;
using Prism.Modularity;
using SelvoTix.Core.Services;
using SelvoTix.Core.ViewModels.DockViews;
using SelvoTix.Core.ViewModels.Windows;
using SelvoTix.Core.Views.Windows;
using SelvoTix.Essentials.Controls;
using SelvoTix.Essentials.Models;
using SelvoTix.Essentials.Models.Settings;
using SelvoTix.Essentials.Services;
using SelvoTix.Essentials.ViewModels;
using SelvoTix.Settings.Services;

namespace SelvoTix.Core.Launcher;

public class App(params IModule[] modules) : Application
{
    /// <summary>
    /// Runs with no modules, so only Core's services, settings and menus are set up.
    /// </summary>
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
        var container = new Prism.Ioc.Container();
        // Registered as an instance, so every service that takes IPaths receives this same object.
        container.RegisterInstance(paths);
        container.RegisterSingleton<IWindowService, WindowService>();
        container.RegisterSingleton<IDockService, DockService>();
        container.RegisterSingleton<IApplicationStateService, ApplicationStateService>();
        container.RegisterSingleton<ISettingsService, SettingsService>();
        container.RegisterSingleton<MainWindowViewModel>();
        // Must come before the first Resolve below; IApplicationCommandService, resolved further
        // down, is registered by ApplicationCommandsModule.
        foreach (var module in modules) module.RegisterTypes(container);
        // Makes the container reachable through Prism's ContainerLocator for code that is not
        // built by constructor injection.
        ContainerLocator.SetContainerExtension(container);
        // Settings are registered before the modules initialize, so a module can read or observe
        // them.
        RegisterSettings(container.Resolve<ISettingsService>());

        var windowService = container.Resolve<IWindowService>();
        // Creates the three top menus first so they keep this order; RegisterMenuItem would
        // otherwise create them in whatever order the items arrive.
        foreach (var top in new[] { "_File", "_View", "_Help" })
            windowService.MainMenu.Add(new MenuItemViewModel(top) { Items = [] });
        foreach (var module in modules) module.OnInitialized(container);

        var dockService = container.Resolve<IDockService>();
        // Save acts only on an editor document. Its enabled state is re-read on every property
        // change of the dock service, and switching the current document is one of those changes.
        var save = new RelayCommand(() => (dockService.CurrentDocument as EditViewModel)?.Save(), () => dockService.CurrentDocument is EditViewModel);
        ((INotifyPropertyChanged)dockService).PropertyChanged += (_, _) => save.NotifyCanExecuteChanged();
        windowService.RegisterMenuItem("_File", new MenuItemViewModel("_Save") { Command = save, InputGesture = new KeyGesture(Key.S, KeyModifiers.Control) });
        // Outside a classic desktop lifetime the cast yields null, and Exit does nothing.
        windowService.RegisterMenuItem("_File", new MenuItemViewModel("E_xit")
        {
            Command = new RelayCommand(() => (ApplicationLifetime as IClassicDesktopStyleApplicationLifetime)?.Shutdown())
        });
        windowService.RegisterMenuItem("_Help", new MenuItemViewModel("_About")
        {
            Command = new RelayCommand(() => windowService.Show(new AboutView { DataContext = container.Resolve<AboutViewModel>() }))
        });
        var commands = container.Resolve<IApplicationCommandService>();
        // Only the first level of each top menu is scanned, and only items with a command are
        // copied. The access-key underscores are dropped, so "E_xit" becomes the palette command
        // "Exit".
        foreach (var item in windowService.MainMenu.SelectMany(m => m.Items!).Where(i => i.Command != null))
            commands.RegisterCommand(new ApplicationCommand(item.Header.Replace("_", ""), item.Command!, item.InputGesture));
        // Settings exists only as a palette command with Ctrl+Alt+S and has no menu item.
        commands.RegisterCommand(new ApplicationCommand("Settings", container.Resolve<MainWindowViewModel>().OpenSettings,
            new KeyGesture(Key.S, KeyModifiers.Control | KeyModifiers.Alt)));
        return container;
    }

    private void RegisterSettings(ISettingsService settings)
    {
        // The theme and accent colour are observed right after registration, so the app follows
        // both the stored value and any later change.
        settings.RegisterSetting("General", "Appearance", "General.Theme", new ComboBoxSetting("Theme", "Light", ["Light", "Dark"]));
        settings.RegisterSetting("General", "Appearance", "General.AccentColor",
            new ColorSetting("Accent colour", Color.Parse("#007ACC")) { HoverDescription = "Colour of the status bar" });
        // Any value other than "Dark" gives the light theme.
        settings.GetSettingObservable<string>("General.Theme")
            .Subscribe(theme => RequestedThemeVariant = theme == "Dark" ? ThemeVariant.Dark : ThemeVariant.Light);
        // Each colour change replaces the "ThemeAccentBrush" resource with a new brush.
        settings.GetSettingObservable<Color>("General.AccentColor")
            .Subscribe(color => Resources["ThemeAccentBrush"] = new SolidColorBrush(color));
        settings.RegisterSetting("Editor", "Text", "Editor.ShowLineNumbers", new CheckBoxSetting("Show line numbers", true));
        // The list starts with "monospace", which is also the default, followed by the system font
        // names in sorted order.
        settings.RegisterSetting("Editor", "Text", "Editor.FontFamily", new ComboBoxSearchSetting("Editor font", "monospace",
            ["monospace", ..FontManager.Current.SystemFonts.Select(f => f.Name).Order()])
        {
            MarkdownDocumentation = "The font of the editor. Type a part of its name to narrow the list."
        });
        settings.RegisterSetting("Editor", "Text", "Editor.FontSize", new SliderSetting("Editor font size", 14, 8, 40, 1));
    }

    public static MainView CreateMainView(IContainerProvider container)
    {
        var view = new MainView { DataContext = container.Resolve<MainWindowViewModel>() };
        container.Resolve<WindowService>().MainView = view;
        // Each command with an active gesture becomes a key binding, with the command itself as
        // the bound ICommand.
        foreach (var command in container.Resolve<IApplicationCommandService>().ApplicationCommands.Where(c => c.ActiveGesture != null))
            view.KeyBindings.Add(new KeyBinding { Gesture = command.ActiveGesture!, Command = command });
        return view;
    }

    public override void OnFrameworkInitializationCompleted()
    {
        // Only the classic desktop lifetime builds a container and a window here.
        if (ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            var container = Compose(new Paths());
            var view = CreateMainView(container);
            var window = new AdvancedWindow(new FlexibleWindow
            {
                Title = "SelvoTix Studio", Icon = container.Resolve<IPaths>().AppIconPath, PrefWidth = 1280, PrefHeight = 800,
                WindowStartupLocation = WindowStartupLocation.CenterScreen, Content = view
            });
            // The gestures also work while nothing inside the view has the focus.
            window.KeyBindings.AddRange(view.KeyBindings);
            desktop.MainWindow = window;
        }
        base.OnFrameworkInitializationCompleted();
    }
}
