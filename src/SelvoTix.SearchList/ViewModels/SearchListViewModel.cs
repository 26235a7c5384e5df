/*
 * Searches project files line by line for text or a regular expression, and lists each hit with
 * its line split around the match. Any change to the search text, scope or options starts a new
 * search and cancels the one before. File reading and matching run on the thread pool, and results
 * reach Items only if no newer search has started. Choosing a result opens its file at that line.
 */
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using CommunityToolkit.Mvvm.ComponentModel;
using SelvoTix.Essentials.Models;
using SelvoTix.Essentials.Services;
using SelvoTix.Essentials.ViewModels;
using SelvoTix.SearchList.Models;

namespace SelvoTix.SearchList.ViewModels;

/// <summary>Searches the files of the open projects, the active project or the current document, line by line.</summary>
public partial class SearchListViewModel(IProjectExplorerService projectExplorerService, IDockService dockService)
    : ExtendedTool("SearchList", "Search")
{
    /// <summary>
    /// Source of the newest search, replaced on each call.
    /// </summary>
    private CancellationTokenSource? _search;

    [ObservableProperty] private string? _searchString;
    /// <summary>
    /// 0 searches all open projects, 1 the active project, and any other value the current
    /// document.
    /// </summary>
    [ObservableProperty] private int _searchListFilterMode;
    [ObservableProperty] private bool _caseSensitive;
    [ObservableProperty] private bool _wholeWord;
    [ObservableProperty] private bool _useRegex;
    [ObservableProperty] private bool _isLoading;
    [ObservableProperty] private SearchResultModel? _selectedItem;

    public ObservableCollection<SearchResultModel> Items { get; } = [];

    partial void OnSearchStringChanged(string? value) => _ = SearchAsync();

    partial void OnSearchListFilterModeChanged(int value) => _ = SearchAsync();

    partial void OnCaseSensitiveChanged(bool value) => _ = SearchAsync();

    partial void OnWholeWordChanged(bool value) => _ = SearchAsync();

    partial void OnUseRegexChanged(bool value) => _ = SearchAsync();

    private IEnumerable<IProjectFile> Files()
    {
        var files = projectExplorerService.Projects.SelectMany(p => p.Descendants()).OfType<IProjectFile>();
        return SearchListFilterMode switch
        {
            0 => files,
            1 => files.Where(f => f.Root == projectExplorerService.ActiveProject),
            _ => files.Where(f => f.FullPath == dockService.CurrentDocument?.FullPath)
        };
    }

    /// <summary>Runs the search in the background; a newer search drops this one.</summary>
    public async Task SearchAsync()
    {
        _search?.Cancel();
        // Each call keeps its own source, so an older call still checks its own cancellation after
        // a newer one has taken over.
        var search = _search = new CancellationTokenSource();
        Items.Clear();
        IsLoading = false;
        Regex regex;
        try
        {
            // Plain text is escaped so it matches literally. With UseRegex, a null or invalid
            // pattern throws ArgumentException (ArgumentNullException derives from it), and the
            // search ends with an empty list.
            var pattern = UseRegex ? SearchString! : Regex.Escape(SearchString ?? "");
            // Whole word wraps the pattern in a group so an alternation is bounded as a whole: a|b
            // becomes \b(?:a|b)\b.
            regex = new Regex(WholeWord ? $@"\b(?:{pattern})\b" : pattern, CaseSensitive ? RegexOptions.None : RegexOptions.IgnoreCase);
        }
        catch (ArgumentException)
        {
            return;
        }
        // An empty search only clears the list.
        if (string.IsNullOrEmpty(SearchString)) return;
        IsLoading = true;
        var files = Files().ToList();
        // Only the first match in each line counts, lines stop being taken once cancelled, and
        // empty matches such as those of x* are dropped. Example: "    var x = 1;" searched for x
        // gives "var ", "x" and " = 1;", with 1-based line numbers.
        var results = await Task.Run(() => files.SelectMany(file => Lines(file.FullPath)
            .Select((text, index) => (Match: regex.Match(text), Text: text, Line: index + 1))
            .TakeWhile(_ => !search.IsCancellationRequested)
            .Where(l => l.Match.Success && l.Match.Length > 0)
            .Select(l => new SearchResultModel(file.Root, file, l.Line, l.Text[..l.Match.Index].TrimStart(), l.Match.Value,
                l.Text[(l.Match.Index + l.Match.Length)..]))).ToList());
        // A newer search has cleared the list and now owns it, so these results are dropped.
        if (search.IsCancellationRequested) return;
        foreach (var result in results) Items.Add(result);
        IsLoading = false;
    }

    private static IEnumerable<string> Lines(string path)
    {
        try
        {
            // A file that fails with an IOException counts as empty.
            return File.ReadAllLines(path);
        }
        catch (IOException)
        {
            return [];
        }
    }

    public async Task OpenSelectedResult()
    {
        // Without a selection the first result opens; with no results nothing happens.
        if ((SelectedItem ?? Items.FirstOrDefault()) is { } result) await dockService.OpenFileAsync(result.File.FullPath, result.Line);
    }
}
