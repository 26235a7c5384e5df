/*
 * Hosts the program's own Avalonia app headless for tests, drawing with Skia rather than headless
 * drawing. Start composes a fresh container over a data folder, a new temporary one unless given,
 * puts the main view in a shown window and runs queued UI jobs before returning. Until runs queued
 * UI jobs between polls, so work posted to the UI thread keeps moving while a test waits. Tests
 * run one at a time.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Threading;
using Prism.Ioc;
using SelvoTix.Core.Launcher;
using SelvoTix.Core.Services;
using SelvoTix.Core.Views.Windows;
using SelvoTix.Studio.Desktop;
using SelvoTix.Tests;

[assembly: AvaloniaTestApplication(typeof(TestApp))]
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelvoTix.Tests;

/// <summary>Starts the program's own app headless; each test composes it afresh on a temporary data folder.</summary>
public static class TestApp
{
    public static AppBuilder BuildAvaloniaApp() =>
        Program.BuildAvaloniaApp().UseSkia().UseHeadless(new AvaloniaHeadlessPlatformOptions { UseHeadlessDrawing = false });

    public static string NewFolder() => Directory.CreateTempSubdirectory("selvotix").FullName;

    public static (IContainerProvider Container, MainView View, Window Window) Start(string? appData = null)
    {
        var container = ((App)Application.Current!).Compose(new Paths(appData ?? NewFolder()));
        var view = App.CreateMainView(container);
        var window = new Window { Content = view, Width = 1200, Height = 800 };
        window.Show();
        Dispatcher.UIThread.RunJobs();
        return (container, view, window);
    }

    /// <summary>Lets the app run until the condition holds, for at most five seconds.</summary>
    public static async Task Until(Func<bool> condition)
    {
        // 500 rounds of 10 ms give the five-second ceiling; the last check fails the test if the
        // condition still does not hold.
        for (var i = 0; i < 500 && !condition(); i++)
        {
            Dispatcher.UIThread.RunJobs();
            await Task.Delay(10);
        }
        Assert.True(condition());
    }

    /// <summary>A folder of the repository, found above the test's own folder.</summary>
    public static string RepositoryFolder(string relative)
    {
        var folder = AppContext.BaseDirectory;
        while (!Path.Exists(Path.Combine(folder, relative))) folder = Path.GetDirectoryName(folder)!;
        return Path.Combine(folder, relative);
    }

    public static int FreePort()
    {
        // Port 0 lets the operating system choose a free loopback port, which is read back and
        // released for the caller.
        var probe = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        probe.Start();
        var port = ((System.Net.IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return port;
    }
}
