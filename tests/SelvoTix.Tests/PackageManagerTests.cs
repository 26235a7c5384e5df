/*
 * Tests the package manager against an in-process HTTP server that serves files from the
 * repository's package-source folder. Open writes settings.json with the package source URLs,
 * starts the app, and opens the Extensions dialog through the main menu. It then waits for the
 * first refresh to fill the first section. The tests check the per-section listing and the
 * skipping of unreadable sources, install and remove and how the library explorer and FpgaService
 * see them, update offers, and the disabling of versions whose dependencies are out of range.
 */
using System.Net;
using Prism.Ioc;
using SelvoTix.Core.ViewModels.Windows;
using SelvoTix.Core.Views.Windows;
using SelvoTix.LibraryExplorer.ViewModels;
using SelvoTix.PackageManager.Services;
using SelvoTix.PackageManager.ViewModels;
using SelvoTix.PackageManager.Views;
using SelvoTix.UniversalFpgaProjectSystem.Services;
using static SelvoTix.Tests.TestApp;

namespace SelvoTix.Tests;

public class PackageManagerTests
{
    /// <summary>Serves the stand-in package source on a free loopback port, as the README's static server does.</summary>
    private static string Serve()
    {
        var folder = RepositoryFolder("stubs/package-source");
        // Each call takes a free loopback port, so every test gets its own server.
        var url = $"http://127.0.0.1:{FreePort()}/";
        var listener = new HttpListener { Prefixes = { url } };
        listener.Start();
        // The serving loop runs in the background and is never awaited. Each request maps its URL
        // path to a file under folder, answers with the file's bytes or a 404, and closes the
        // response.
        _ = Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                var context = await listener.GetContextAsync();
                // TrimStart('/') makes the path relative; Path.Combine returns a rooted second
                // argument unchanged and would otherwise ignore folder.
                var file = Path.Combine(folder, context.Request.Url!.AbsolutePath.TrimStart('/'));
                if (File.Exists(file)) await context.Response.OutputStream.WriteAsync(await File.ReadAllBytesAsync(file));
                else context.Response.StatusCode = 404;
                // Closing the response completes the request, whether it was a file or a 404.
                context.Response.Close();
            }
        });
        return url;
    }

    private static async Task<(IContainerProvider C, MainView Main, PackageManagerViewModel Vm)> Open(params string[] sources)
    {
        var appData = NewFolder();
        // The sources are written under "PackageManager.Sources" before Start, so the app starts
        // with exactly these sources.
        File.WriteAllText(Path.Combine(appData, "settings.json"),
            System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, string[]> { ["PackageManager.Sources"] = sources }));
        var (c, main, _) = Start(appData);
        ((MainWindowViewModel)main.DataContext!).MainMenu.Single(m => m.Header == "_View").Items!
            .Single(i => i.Header == "_Extensions").Command!.Execute(null);
        var vm = (PackageManagerViewModel)Assert.IsType<PackageManagerView>(main.VirtualDialogModels.Last().Dialog).DataContext!;
        // Refresh is asynchronous, and waiting for it to stop with items present avoids reading
        // half-filled sections.
        await Until(() => !vm.RefreshIsRunning && vm.ViewSections[0].Items.Count > 0);
        return (c, main, vm);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task RefreshListsThePackagesOfEachTypeAndSkipsSourcesThatCannotBeRead()
    {
        var url = Serve();
        // Only the first source is a readable index: nothing is expected on port 1, license.txt is
        // plain text, and missing.json returns 404. The refresh must still list the good source's
        // packages.
        var (_, _, vm) = await Open(url + "index.json", "http://127.0.0.1:1/index.json", url + "license.txt", url + "missing.json");

        // The section counts follow the served index: two libraries, one board and one extension
        // board.
        Assert.Equal(["Libraries 2", "Boards 1", "Extension Boards 1"], vm.ViewSections.Select(s => $"{s.Header} {s.Items.Count}"));
        var uart = vm.ViewSections[0].Items[0];
        Assert.Equal(("UART", "Install"), (uart.PackageModel.Package.Name, uart.MainButton));
        // The readme and license texts are fetched by ResolveTabsAsync before they are checked.
        await uart.ResolveTabsAsync();
        Assert.StartsWith("# UART", uart.ReadmeText);
        Assert.StartsWith("Example package", uart.LicenseText);
        // "serial" narrows the libraries to one. Hiding available packages then empties the
        // section, because nothing is installed yet.
        vm.SearchText = "serial";
        Assert.Single(vm.ViewSections[0].Items);
        vm.ShowAvailable = false;
        Assert.Empty(vm.ViewSections[0].Items);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task InstalledPackagesLandWhereTheirUsersReadThemAndRemoveDeletesThem()
    {
        var (c, _, vm) = await Open(Serve() + "index.json");
        // The "future" package is skipped because its command cannot execute, as the last test
        // shows.
        var packages = vm.ViewSections.SelectMany(s => s.Items).Where(p => p.PackageModel.Package.Id != "future").ToList();

        // MainCommand installs when the button reads Install and removes when it reads Remove, so
        // the second loop over the same list undoes the first.
        foreach (var package in packages) await package.MainCommand.ExecuteAsync(null);
        Assert.All(packages, p => Assert.Equal("Remove", p.MainButton));
        var libraries = c.Resolve<LibraryExplorerViewModel>();
        // The library explorer sees the installed "uart" folder asynchronously, so the test waits.
        // FpgaService only changes its lists after an explicit ReloadFpgaPackages.
        await Until(() => libraries.Items.Any(n => n.Header == "uart"));
        var fpga = c.Resolve<FpgaService>();
        fpga.ReloadFpgaPackages();
        Assert.Contains(fpga.FpgaPackages, p => p.Name == "Tiny Board");
        Assert.Contains(fpga.Extensions, e => e.Name == "LED Extension");

        foreach (var package in packages) await package.MainCommand.ExecuteAsync(null);
        fpga.ReloadFpgaPackages();
        Assert.DoesNotContain(fpga.FpgaPackages, p => p.Name == "Tiny Board");
        Assert.Empty(fpga.Extensions);
        await Until(() => libraries.Items.All(n => n.Header != "uart"));
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task ANewerVersionIsOfferedAsUpdate()
    {
        var (c, _, vm) = await Open(Serve() + "index.json");
        var uart = vm.ViewSections[0].Items[0].PackageModel.Package;
        // Installing Versions[0] (1.0.0) directly leaves an older version on disk. After the
        // refresh the row sees that 1.1.0 is offered and shows Update.
        await c.Resolve<PackageService>().InstallAsync(uart, uart.Versions[0]);

        await vm.RefreshPackagesAsync();
        var row = vm.ViewSections[0].Items[0];
        Assert.Equal(("1.0.0", "Update"), (row.PackageModel.InstalledVersion?.Version, row.MainButton));
        // Running the update replaces the installed 1.0.0 with 1.1.0, and the button turns to
        // Remove.
        await row.MainCommand.ExecuteAsync(null);
        Assert.Equal(("1.1.0", "Remove"), (row.PackageModel.InstalledVersion?.Version, row.MainButton));
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task AVersionNeedingAPartOutsideItsRangeCannotBeInstalled()
    {
        var (_, _, vm) = await Open(Serve() + "index.json");

        var future = vm.ViewSections[0].Items.Single(p => p.PackageModel.Package.Id == "future");
        // The reason states the required SelvoTix.Core range, shown as "any" where there is no
        // upper bound, against the running 1.0.0, and the command is disabled.
        Assert.Equal("Needs SelvoTix.Core 9.0.0 to any, this is 1.0.0.", future.PackageModel.DisableReason);
        Assert.False(future.MainCommand.CanExecute(null));
        Assert.Null(vm.ViewSections[0].Items[0].PackageModel.DisableReason);
        // The static DisableReason refuses a MaxVersion of 0.9.0 below 1.0.0 and a dependency on
        // an unknown part. It accepts MinVersion and MaxVersion both at 1.0.0, so both bounds are
        // inclusive.
        Assert.NotNull(PackageService.DisableReason(new("1", "x", System.Text.Json.Nodes.JsonNode.Parse(
            """{ "Dependencies": [ { "Name": "SelvoTix.Core", "MaxVersion": "0.9.0" } ] }""")!.AsObject())));
        Assert.NotNull(PackageService.DisableReason(new("1", "x", System.Text.Json.Nodes.JsonNode.Parse(
            """{ "Dependencies": [ { "Name": "SelvoTix.NotAPart" } ] }""")!.AsObject())));
        Assert.Null(PackageService.DisableReason(new("1", "x", System.Text.Json.Nodes.JsonNode.Parse(
            """{ "Dependencies": [ { "Name": "SelvoTix.Core", "MinVersion": "1.0.0", "MaxVersion": "1.0.0" } ] }""")!.AsObject())));
    }
}
