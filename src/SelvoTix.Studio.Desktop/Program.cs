/*
 * Starts the desktop app. Main configures Avalonia with platform detection, the Inter font and
 * trace logging, and runs it with the classic desktop lifetime. App receives the module instances
 * from Modules, in the order they are listed.
 */
using Avalonia;
using Prism.Modularity;
using SelvoTix.ApplicationCommands;
using SelvoTix.Core.Launcher;
using SelvoTix.Cyc5000;
using SelvoTix.ErrorList;
using SelvoTix.LibraryExplorer;
using SelvoTix.PackageManager;
using SelvoTix.ProjectExplorer;
using SelvoTix.SearchList;
using SelvoTix.SourceControl;
using SelvoTix.TerminalManager;
using SelvoTix.UniversalFpgaProjectSystem;

namespace SelvoTix.Studio.Desktop;

public static class Program
{
    [STAThread]
    public static void Main(string[] args) => BuildAvaloniaApp().StartWithClassicDesktopLifetime(args);

    public static AppBuilder BuildAvaloniaApp() =>
        AppBuilder.Configure(() => new App(Modules())).UsePlatformDetect().WithInterFont().LogToTrace();

    /// <summary>The parts that the app loads, in order.</summary>
    public static IModule[] Modules() => [new ApplicationCommandsModule(), new ProjectExplorerModule(), new LibraryExplorerModule(), new PackageManagerModule(), new ErrorListModule(), new SearchListModule(), new SourceControlModule(), new TerminalManagerModule(), new UniversalFpgaProjectSystemModule(), new Cyc5000Module()];
}
