using Avalonia.VisualTree;
using Prism.Ioc;
using SelvoTix.ErrorList.ViewModels;
using SelvoTix.ErrorList.Views;
using SelvoTix.Essentials.Enums;
using SelvoTix.Essentials.Models;
using SelvoTix.Essentials.Services;
using SelvoTix.ProjectExplorer.Services;
using static SelvoTix.Tests.TestApp;

namespace SelvoTix.Tests;

public class ErrorListTests
{
    /// <summary>Two projects, a.v in the first and b.v in the second; the first is active.</summary>
    private static async Task<(IContainerProvider C, ErrorListViewModel Vm, IErrorService Errors, IProjectFile A, IProjectFile B)> Start2()
    {
        var (c, main, window) = Start();
        var explorer = c.Resolve<ProjectExplorerService>();
        // Looks up a direct child of the project root by header; Single throws unless exactly one
        // child matches.
        IProjectFile File(IProjectRoot root, string name) => (IProjectFile)root.Children!.Single(n => n.Header == name);
        async Task<IProjectRoot> Project(string name)
        {
            // Each project gets its own folder named after it inside a fresh folder, so a.v and
            // a.fpgaproj sit together in a/.
            var folder = Directory.CreateDirectory(Path.Combine(NewFolder(), name)).FullName;
            System.IO.File.WriteAllText(Path.Combine(folder, name + ".v"), "module m;\nwire w;\nendmodule\n");
            return (await explorer.CreateProjectAsync(Path.Combine(folder, name + ".fpgaproj")))!;
        }
        var a = await Project("a");
        var b = await Project("b");
        explorer.ActiveProject = a;
        // The error list view must be present in the window exactly once.
        Assert.Single(window.GetVisualDescendants().OfType<ErrorListView>());
        return (c, c.Resolve<ErrorListViewModel>(), c.Resolve<IErrorService>(), File(a, "a.v"), File(b, "b.v"));
    }

    private static ErrorListItem Item(string text, ErrorType type, string source, IProjectFile file) =>
        new(text, type, source, file.Root, file, 2);

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task PublishedItemsAreListedAndReplacedPerSource()
    {
        var (_, vm, errors, a, b) = await Start2();

        // Only rows whose own source is "Yosys" are replaced by the second call. The "lint" row
        // survives even though it arrived in a Yosys refresh, and it is listed before "second".
        errors.RefreshErrors([Item("first", ErrorType.Error, "Yosys", a), Item("lint", ErrorType.Hint, "Lint", b)], "Yosys");
        errors.RefreshErrors([Item("second", ErrorType.Warning, "Yosys", a)], "Yosys");
        Assert.Equal(["lint", "second"], vm.FilteredErrors.Select(e => e.Description));
        // Clear removes only the rows whose source is "Lint".
        errors.Clear("Lint");
        Assert.Equal(["second"], vm.FilteredErrors.Select(e => e.Description));
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task CountsFollowTheItemsAndTogglesHideEachType()
    {
        var (_, vm, errors, a, _) = await Start2();
        errors.RefreshErrors([Item("e1", ErrorType.Error, "S", a), Item("e2", ErrorType.Error, "S", a),
            Item("w", ErrorType.Warning, "S", a), Item("h", ErrorType.Hint, "S", a)], "S");

        // The counts are two errors, one warning and one hint.
        Assert.Equal((2, 1, 1), (vm.ErrorCount, vm.WarningCount, vm.HintCount));
        vm.ShowErrors = false;
        vm.ShowHints = false;
        Assert.Equal(["w"], vm.FilteredErrors.Select(e => e.Description));
        // Hiding a type removes its rows from the list, but the counts still include them.
        Assert.Equal(2, vm.ErrorCount);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task ScopeSourceTextAndTypeFiltersCombine()
    {
        var (c, vm, errors, a, b) = await Start2();
        errors.RefreshErrors([Item("bad port", ErrorType.Error, "Yosys", a), Item("bad wire", ErrorType.Warning, "Yosys", b),
            Item("bad name", ErrorType.Error, "Lint", a), Item("unused", ErrorType.Error, "Yosys", a)], "Yosys");

        // Mode 1 keeps only rows of the active project a, which drops "bad wire" from b.
        vm.ErrorListFilterMode = 1;
        Assert.Equal(["bad port", "bad name", "unused"], vm.FilteredErrors.Select(e => e.Description));
        vm.SelectedErrorSource = "Yosys";
        // The source list starts with "All Sources", followed by the sources in the order their
        // rows appear.
        Assert.Equal(["All Sources", "Yosys", "Lint"], vm.ErrorSources);
        vm.SearchString = "BAD";
        // The search text is applied through Filter() and ignores case, so "BAD" matches. "bad
        // name" is dropped by the Yosys source and "unused" by the text.
        vm.Filter();
        Assert.Equal(["bad port"], vm.FilteredErrors.Select(e => e.Description));
        vm.ErrorListFilterMode = 0;
        vm.ShowWarnings = false;
        // Mode 0 widens the list to both projects, but hiding warnings still drops "bad wire", so
        // only "bad port" remains.
        Assert.Equal(["bad port"], vm.FilteredErrors.Select(e => e.Description));
        await c.Resolve<IDockService>().OpenFileAsync(b.FullPath);
        // With b.v open as the current document, mode 2 narrows the list to it, and showing
        // warnings again leaves "bad wire" as the only match.
        vm.ErrorListFilterMode = 2;
        vm.ShowWarnings = true;
        Assert.Equal(["bad wire"], vm.FilteredErrors.Select(e => e.Description));
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task DoubleClickOpensTheFileAtTheLine()
    {
        var (c, vm, errors, a, _) = await Start2();
        errors.RefreshErrors([Item("bad", ErrorType.Error, "Yosys", a)], "Yosys");

        vm.SelectedItem = vm.FilteredErrors[0];
        // GoToErrorAsync opens the selected row's file and moves the caret to the row's line, here
        // 2.
        await vm.GoToErrorAsync();

        var editor = (SelvoTix.Core.ViewModels.DockViews.EditViewModel)c.Resolve<IDockService>().CurrentDocument!;
        Assert.Equal((a.FullPath, 2), (editor.FullPath, editor.Editor.TextArea.Caret.Line));
    }
}
