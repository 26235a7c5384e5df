/*
 * Checks the library explorer against a real app-data folder. Libraries builds an app whose
 * Libraries folder already holds one library, and each test resolves the explorer view model from
 * that app's container. The tests cover the tree built from disk and how it follows disk changes,
 * search through the view's routed search event, opening a file by double tap, and the
 * copy-to-project menu entry, whose state depends on whether a project is active.
 */
using Avalonia.Interactivity;
using Prism.Ioc;
using SelvoTix.Essentials.Controls;
using SelvoTix.Essentials.Models;
using SelvoTix.Essentials.Services;
using SelvoTix.LibraryExplorer.ViewModels;
using SelvoTix.LibraryExplorer.Views;
using SelvoTix.ProjectExplorer.Services;
using static SelvoTix.Tests.TestApp;

namespace SelvoTix.Tests;

public class LibraryExplorerTests
{
    /// <summary>An app whose Libraries folder holds the library "uart" with uart_tx.v.</summary>
    private static (IContainerProvider C, LibraryExplorerViewModel Vm, string Libraries) Libraries()
    {
        // The library folder and its file are written before Start, so they are already on disk
        // when the app begins.
        var appData = NewFolder();
        var libraries = Path.Combine(appData, "Libraries");
        Directory.CreateDirectory(Path.Combine(libraries, "uart"));
        File.WriteAllText(Path.Combine(libraries, "uart", "uart_tx.v"), "module uart_tx; endmodule\n");
        var (c, _, _) = Start(appData);
        return (c, c.Resolve<LibraryExplorerViewModel>(), libraries);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task EachLibraryFolderIsARootAndChangesOnDiskShow()
    {
        var (_, vm, libraries) = Libraries();

        // Each library folder becomes one root node, and its files become that node's children.
        var uart = Assert.Single(vm.Items);
        Assert.Equal(("uart", "uart_tx.v"), (uart.Header, uart.Children!.Single().Header));
        Directory.CreateDirectory(Path.Combine(libraries, "spi"));
        Directory.Delete(Path.Combine(libraries, "uart"), true);
        // Disk changes reach the tree asynchronously, so the test waits for the headers to become
        // exactly ["spi"]: the deleted root must be gone and the new, empty folder must be shown.
        await Until(() => vm.Items.Select(n => n.Header).SequenceEqual(["spi"]));
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task SearchFiltersAndDoubleTapOpensAFile()
    {
        var (c, vm, _) = Libraries();
        var view = new LibraryExplorerView { DataContext = vm };

        vm.SearchString = "TX";
        // With a plain object as DataContext, the raised search event must leave the view model
        // unfiltered, so Items still holds only the "uart" root even though SearchString is "TX".
        view.DataContext = new object();
        view.RaiseEvent(new RoutedEventArgs(SearchBox.SearchEvent));
        Assert.Equal("uart", Assert.Single(vm.Items).Header);
        view.DataContext = vm;
        // Once the view model is the DataContext again, the same event runs the search. "TX"
        // matches "uart_tx.v" without regard to case, and the match is listed on its own rather
        // than under its library.
        view.RaiseEvent(new RoutedEventArgs(SearchBox.SearchEvent));
        var file = Assert.Single(vm.Items);
        // Double tapping a file entry opens it as the dock's current document with the same full
        // path.
        await vm.DoubleTap(file);

        Assert.Equal(((IProjectFile)file).FullPath, c.Resolve<IDockService>().CurrentDocument!.FullPath);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task CopyToActiveProjectIsDisabledWithoutOneAndCopiesIntoIt()
    {
        var (c, vm, _) = Libraries();
        vm.SelectedItems.Add(vm.Items.Single());
        // The menu is built while no project is active, so its only entry must refuse to execute.
        vm.ConstructContextMenu(null!);
        Assert.False(vm.TreeViewContextMenu.Single().Command!.CanExecute(null));

        var project = await c.Resolve<ProjectExplorerService>().CreateProjectAsync(Path.Combine(NewFolder(), "p.fpgaproj"));
        // The menu is built again now that a project exists, and the copy entry is found by its
        // header.
        vm.ConstructContextMenu(null!);
        vm.TreeViewContextMenu.Single(m => m.Header == "Copy to Active Project").Command!.Execute(null);

        // The whole library folder is copied, both into the project's tree and into the project's
        // folder on disk.
        var copy = project!.Children!.Single(n => n.Header == "uart");
        Assert.Equal("uart_tx.v", copy.Children!.Single().Header);
        Assert.True(File.Exists(Path.Combine(project.FullPath, "uart", "uart_tx.v")));
    }
}
