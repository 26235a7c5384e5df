/*
 * Tests the project explorer over a real project on disk. Open builds a folder with src/top.v,
 * notes.txt and demo.fpgaproj, starts the app, and opens the project through
 * ProjectExplorerService. It accepts an optional app-data folder so a later start on the same
 * folder can be checked. Node looks up a child by header, Select replaces the view model's
 * selection, and Answer clicks a dialog button by its text. The tests cover creating and reopening
 * projects, the toolbar selector, double tap, search, the context menu and rename, delete, copy
 * and paste, drag moves, disk watching, and the refusal of bad names.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Prism.Ioc;
using SelvoTix.Core.Views.Windows;
using SelvoTix.Essentials.Controls;
using SelvoTix.Essentials.Models;
using SelvoTix.Essentials.Services;
using SelvoTix.ProjectExplorer.Services;
using SelvoTix.ProjectExplorer.ViewModels;
using SelvoTix.ProjectExplorer.Views;
using static SelvoTix.Tests.TestApp;

namespace SelvoTix.Tests;

public class ProjectExplorerTests
{
    /// <summary>A project "demo" with src/top.v and notes.txt, opened in a fresh app.</summary>
    private static async Task<(IContainerProvider C, MainView Main, ProjectExplorerViewModel Vm, ProjectExplorerService Service, IProjectRoot Root)> Open(string? appData = null)
    {
        var folder = NewFolder();
        Directory.CreateDirectory(Path.Combine(folder, "src"));
        File.WriteAllText(Path.Combine(folder, "src", "top.v"), "module top; endmodule\n");
        File.WriteAllText(Path.Combine(folder, "notes.txt"), "notes");
        File.WriteAllText(Path.Combine(folder, "demo.fpgaproj"), "{}");
        var (c, main, _) = Start(appData);
        var service = c.Resolve<ProjectExplorerService>();
        var root = (await service.OpenProjectAsync(Path.Combine(folder, "demo.fpgaproj")))!;
        return (c, main, c.Resolve<ProjectExplorerViewModel>(), service, root);
    }

    /// <summary>
    /// Single throws unless exactly one child has the header, and the cast fails for nodes that are
    /// not entries.
    /// </summary>
    private static IProjectEntry Node(IProjectExplorerNode parent, string header) =>
        (IProjectEntry)parent.Children!.Single(c => c.Header == header);

    private static void Select(ProjectExplorerViewModel vm, params IProjectExplorerNode[] nodes)
    {
        vm.SelectedItems.Clear();
        foreach (var node in nodes) vm.SelectedItems.Add(node);
    }

    /// <summary>
    /// Answer clicks the first button in the last virtual dialog whose Content equals the text,
    /// standing in for the user's choice.
    /// </summary>
    private static void Answer(MainView main, string answer) => main.VirtualDialogModels.Last().Dialog.GetLogicalDescendants()
        .OfType<Button>().First(b => Equals(b.Content, answer)).RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task NewProjectIsWrittenAndOpened()
    {
        var (c, _, _) = Start();
        var folder = NewFolder();

        var root = await c.Resolve<ProjectExplorerService>().CreateProjectAsync(Path.Combine(folder, "fresh.fpgaproj"));

        // Creating "fresh.fpgaproj" places the project in a new "fresh" subfolder, makes it the
        // active project, and lists only the project file.
        Assert.True(File.Exists(Path.Combine(folder, "fresh", "fresh.fpgaproj")));
        Assert.Equal(Path.Combine(folder, "fresh"), root!.FullPath);
        Assert.Same(root, c.Resolve<IProjectExplorerService>().ActiveProject);
        Assert.Equal(["fresh.fpgaproj"], root!.Children!.Select(n => n.Header));
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task OpenProjectShowsItsTreeFromDiskAndIsOpenedAgainAtTheNextStart()
    {
        var appData = NewFolder();
        var (_, _, vm, _, root) = await Open(appData);

        Assert.Equal([root], vm.Items);
        // Children are ordered folders first, then files by name: src, then demo.fpgaproj, then
        // notes.txt.
        Assert.Equal(["src", "demo.fpgaproj", "notes.txt"], root.Children!.Select(n => n.Header));
        Assert.Equal("top.v", Assert.Single(Node(root, "src").Children!).Header);

        // A second Start on the same app-data folder opens the same project again.
        var (next, _, _) = Start(appData);
        Assert.Equal(root.FullPath, Assert.Single(next.Resolve<IProjectExplorerService>().Projects).FullPath);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task ToolbarSelectorSetsTheActiveProjectAndIsDisabledWhileAProcessRuns()
    {
        var (c, main, vm, service, root) = await Open();
        var other = (await service.CreateProjectAsync(Path.Combine(NewFolder(), "other.fpgaproj")))!;
        var box = main.GetVisualDescendants().OfType<ProjectExplorerMainWindowToolBarExtension>().Single()
            .GetVisualDescendants().OfType<ComboBox>().Single();

        // The selector lists the open projects in the order they were opened, and choosing one
        // sets the view model's ActiveProject.
        Assert.Equal([root, other], box.Items);
        box.SelectedItem = root;
        Assert.Same(root, vm.ActiveProject);
        // While an application state such as "Compiling" is present, the selector is disabled. UI
        // jobs are run after each change so the control updates before it is checked.
        var process = c.Resolve<IApplicationStateService>().AddState("Compiling");
        Dispatcher.UIThread.RunJobs();
        Assert.False(box.IsEnabled);
        c.Resolve<IApplicationStateService>().RemoveState(process);
        Dispatcher.UIThread.RunJobs();
        Assert.True(box.IsEnabled);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task DoubleTapOpensFilesAndExpandsOrCollapsesFolders()
    {
        var (c, _, vm, _, root) = await Open();
        var src = Node(root, "src");

        // On a folder, double tap toggles IsExpanded; on a file, it opens the file in the dock.
        await vm.DoubleTap(src);
        Assert.True(src.IsExpanded);
        await vm.DoubleTap(src);
        Assert.False(src.IsExpanded);
        await vm.DoubleTap(Node(src, "top.v"));
        Assert.Equal(Node(src, "top.v").FullPath, c.Resolve<IDockService>().CurrentDocument!.FullPath);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task SearchKeepsTheEntriesWhoseNameHoldsTheText()
    {
        var (_, _, vm, _, root) = await Open();
        var view = new ProjectExplorerView { DataContext = vm };

        vm.SearchString = "TOP";
        // As in the library explorer, the search event filters only when the view's DataContext is
        // this view model.
        view.DataContext = new object();
        view.RaiseEvent(new RoutedEventArgs(SearchBox.SearchEvent));
        Assert.Equal([root], vm.Items);
        view.DataContext = vm;
        view.RaiseEvent(new RoutedEventArgs(SearchBox.SearchEvent));
        // Matching ignores case and lists the match itself: "TOP" leaves top.v as the only item,
        // not the project root.
        Assert.Equal(["top.v"], vm.Items.Select(n => n.Header));
        // An empty search brings back the project root as the only item.
        vm.SearchString = "";
        vm.OnSearch();
        Assert.Equal([root], vm.Items);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task ContextMenuOffersItsEntriesRenamesAndClosesTheProject()
    {
        var (_, main, vm, service, root) = await Open();
        var topLevel = TopLevel.GetTopLevel(main)!;

        Select(vm, Node(root, "src"));
        vm.ConstructContextMenu(topLevel);
        // A folder's menu offers these four entries. Index 1, New Folder, creates "NewFolder"
        // inside the selected folder.
        Assert.Equal(["New File", "New Folder", "Rename", "Delete"], vm.TreeViewContextMenu.Select(m => m.Header));
        vm.TreeViewContextMenu[1].Command!.Execute(null);
        Assert.True(Directory.Exists(Path.Combine(root.FullPath, "src", "NewFolder")));

        // RequestRename renames both on disk and in the tree. After the rename to a.txt the
        // children sort again, so a.txt comes before demo.fpgaproj.
        Node(root, "notes.txt").RequestRename!("readme.txt");
        Assert.True(File.Exists(Path.Combine(root.FullPath, "readme.txt")));
        Assert.Contains(root.Children!, n => n.Header == "readme.txt");
        Node(root, "readme.txt").RequestRename!("a.txt");
        Assert.Equal(["src", "a.txt", "demo.fpgaproj"], root.Children!.Select(n => n.Header));

        Select(vm, root);
        vm.ConstructContextMenu(topLevel);
        // For the project root, the third entry is Close Project, which removes the project from
        // the service.
        Assert.Equal(["New File", "New Folder", "Close Project"], vm.TreeViewContextMenu.Take(3).Select(m => m.Header));
        vm.TreeViewContextMenu[2].Command!.Execute(null);
        Assert.Empty(service.Projects);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task DeleteAsksThenRemovesTheSelectedEntriesFromDiskAndTree()
    {
        var (_, main, vm, _, root) = await Open();
        Select(vm, Node(root, "notes.txt"), Node(root, "src"));

        // DeleteSelectedDialog waits for the confirmation, so it is started first, answered "Yes",
        // and only then awaited. Both the file and the folder with its contents are deleted.
        var delete = vm.DeleteSelectedDialog();
        Answer(main, "Yes");
        await delete;

        Assert.Equal(["demo.fpgaproj"], root.Children!.Select(n => n.Header));
        Assert.False(Directory.Exists(Path.Combine(root.FullPath, "src")));
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task CopyAndPasteCopyTheSelectedFilesIntoTheSelectedFolder()
    {
        var (_, _, vm, _, root) = await Open();
        Select(vm, Node(root, "notes.txt"));
        // Copy followed by paste with a folder selected copies the file into that folder and
        // leaves the original in place.
        await vm.CopyAsync();

        Select(vm, Node(root, "src"));
        await vm.PasteAsync();

        Assert.Equal(["notes.txt", "top.v"], Node(root, "src").Children!.Select(n => n.Header));
        Assert.True(File.Exists(Path.Combine(root.FullPath, "notes.txt")));
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task DraggedEntriesMoveAndOutsideFilesAreCopiedIn()
    {
        var (_, _, vm, _, root) = await Open();
        var outside = Path.Combine(NewFolder(), "lib.v");
        File.WriteAllText(outside, "module lib; endmodule");
        var src = (IProjectFolder)Node(root, "src");

        // Move relocates an entry within the project, while CopyInto copies an outside file in and
        // keeps the source.
        vm.Move(Node(root, "notes.txt"), src);
        vm.CopyInto(src, [outside]);

        Assert.Equal(["lib.v", "notes.txt", "top.v"], src.Children!.Select(n => n.Header));
        Assert.DoesNotContain(root.Children!, n => n.Header == "notes.txt");
        Assert.True(File.Exists(outside));
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task ChangesOnDiskShowInTheTree()
    {
        var (_, _, _, _, root) = await Open();

        File.WriteAllText(Path.Combine(root.FullPath, "made.v"), "");
        File.Delete(Path.Combine(root.FullPath, "notes.txt"));

        // Disk changes arrive asynchronously, so the test waits for both the added file and the
        // deleted one.
        await Until(() => root.Children!.Any(n => n.Header == "made.v") && root.Children!.All(n => n.Header != "notes.txt"));
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task NamesThatExistAreEmptyOrAreNoFileNamesAreRefused()
    {
        var (_, _, vm, service, root) = await Open();
        var src = (IProjectFolder)Node(root, "src");

        // Every refused step leaves disk and tree unchanged: an existing name, a blank name, a
        // rename onto an existing sibling, an empty name, a name with a separator, and a path that
        // leaves the folder. Pasting over an existing file keeps that file's content.
        Assert.False(service.CreateFile(src, "top.v"));
        Assert.False(service.CreateFolder(root, " "));
        Node(root, "notes.txt").RequestRename!("src");
        Node(root, "notes.txt").RequestRename!("");
        Node(src, "top.v").RequestRename!("bad/name.v");
        Node(src, "top.v").RequestRename!("../escape.v");
        File.WriteAllText(Path.Combine(src.FullPath, "notes.txt"), "other");
        Select(vm, Node(root, "notes.txt"));
        await vm.CopyAsync();
        Select(vm, src);
        await vm.PasteAsync();

        Assert.Equal(["src", "demo.fpgaproj", "notes.txt"], root.Children!.Select(n => n.Header));
        Assert.Equal("other", File.ReadAllText(Path.Combine(src.FullPath, "notes.txt")));
        Assert.Equal(["notes.txt", "top.v"], src.Children!.Select(n => n.Header));
    }
}
