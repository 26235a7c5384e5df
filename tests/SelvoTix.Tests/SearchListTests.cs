/*
 * Tests the search list over two freshly created projects. Rows applies a change, waits until
 * loading ends, and renders each result as file:line:left[match]right, showing where the match was
 * cut out of its line. The tests cover replacing an earlier search, the three scopes, the case,
 * whole-word and regex toggles, an invalid pattern, and opening a result at its line.
 */
using Prism.Ioc;
using SelvoTix.Essentials.Services;
using SelvoTix.ProjectExplorer.Services;
using SelvoTix.SearchList.ViewModels;
using static SelvoTix.Tests.TestApp;

namespace SelvoTix.Tests;

public class SearchListTests
{
    /// <summary>Project a with a.v, project b with b.v; a is active.</summary>
    private static async Task<(IContainerProvider C, SearchListViewModel Vm)> Search()
    {
        var (c, _, _) = Start();
        var explorer = c.Resolve<ProjectExplorerService>();
        // The order matters: b becomes Projects[0], and a, created last, is the active project
        // that scope 1 searches.
        foreach (var (name, text) in new[] { ("b", "wire Wires;\n"), ("a", "module a;\n  wire clk_wire, Wire;\nendmodule\n") })
        {
            var folder = Directory.CreateDirectory(Path.Combine(NewFolder(), name)).FullName;
            File.WriteAllText(Path.Combine(folder, name + ".v"), text);
            await explorer.CreateProjectAsync(Path.Combine(folder, name + ".fpgaproj"));
        }
        return (c, c.Resolve<SearchListViewModel>());
    }

    private static async Task<List<string>> Rows(SearchListViewModel vm, Action change)
    {
        change();
        // Searches run in the background, so the items are read only after IsLoading turns false.
        await Until(() => !vm.IsLoading);
        return vm.Items.Select(i => $"{i.File.Header}:{i.Line}:{i.DescriptionLeft}[{i.DescriptionMid}]{i.DescriptionRight}").ToList();
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task TypingSearchesEachMatchingLineAndDropsTheEarlierSearch()
    {
        var (_, vm) = await Search();

        vm.SearchString = "module";
        // "module" is set and then at once replaced by "clk", and only the later search's row may
        // remain.
        var rows = await Rows(vm, () => vm.SearchString = "clk");

        Assert.Equal(["a.v:2:wire [clk]_wire, Wire;"], rows);
        // Description holds the line with its leading spaces removed.
        Assert.Equal(("a", "wire clk_wire, Wire;"), (vm.Items[0].Project.Header, vm.Items[0].Description));
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task ScopeIsAllProjectsTheActiveProjectOrTheCurrentDocument()
    {
        var (c, vm) = await Search();

        // Scope 0 searches every project in project order, and scope 1 only the active project a.
        // Scope 2 searches only the current document, so b.v is opened first.
        Assert.Equal(["b.v:1:[wire] Wires;", "a.v:2:[wire] clk_wire, Wire;"], await Rows(vm, () => vm.SearchString = "wire"));
        Assert.Equal(["a.v:2:[wire] clk_wire, Wire;"], await Rows(vm, () => vm.SearchListFilterMode = 1));
        var b = c.Resolve<IProjectExplorerService>().Projects[0].Children!.Single(n => n.Header == "b.v");
        await c.Resolve<IDockService>().OpenFileAsync(((SelvoTix.Essentials.Models.IProjectFile)b).FullPath);
        Assert.Equal(["b.v:1:[wire] Wires;"], await Rows(vm, () => vm.SearchListFilterMode = 2));
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task CaseWholeWordAndRegexTogglesAndAnInvalidPattern()
    {
        var (_, vm) = await Search();
        vm.SearchListFilterMode = 1;

        // Each line yields one row that marks its first match. Case-sensitive "Wire" marks only
        // "Wire"; whole-word "wire" skips clk_wire and marks the first "wire".
        Assert.Equal(["a.v:2:wire clk_wire, [Wire];"], await Rows(vm, () => (vm.SearchString, vm.CaseSensitive) = ("Wire", true)));
        Assert.Equal(["a.v:2:[wire] clk_wire, Wire;"], await Rows(vm, () => (vm.CaseSensitive, vm.WholeWord) = (false, true)));
        Assert.Equal(["a.v:1:[module a];"], await Rows(vm, () => (vm.WholeWord, vm.UseRegex, vm.SearchString) = (false, true, @"mod\w+ a")));
        Assert.Empty(await Rows(vm, () => vm.SearchString = "(unclosed"));
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task OpeningAResultShowsTheFileAtItsLine()
    {
        var (c, vm) = await Search();
        await Rows(vm, () => vm.SearchString = "endmodule");

        vm.SelectedItem = vm.Items.Single();
        await vm.OpenSelectedResult();

        var editor = (SelvoTix.Core.ViewModels.DockViews.EditViewModel)c.Resolve<IDockService>().CurrentDocument!;
        Assert.Equal(("a.v", 3), (editor.Title, editor.Editor.TextArea.Caret.Line));
    }
}
