using System.Collections.ObjectModel;
using System.ComponentModel;
using CommunityToolkit.Mvvm.ComponentModel;
using SelvoTix.Essentials.Enums;
using SelvoTix.Essentials.Models;
using SelvoTix.Essentials.Services;
using SelvoTix.Essentials.ViewModels;

namespace SelvoTix.ErrorList.ViewModels;

/// <summary>
/// The published errors narrowed by scope (all open projects, the active project, the current document),
/// source, description text and type.
/// </summary>
public partial class ErrorListViewModel : ExtendedTool
{
    public const string AllSources = "All Sources";

    private readonly IErrorService _errorService;
    private readonly IProjectExplorerService _projectExplorerService;
    private readonly IDockService _dockService;

    /// <summary>
    /// 0 means all open projects, 1 the active project, and any other value the current document.
    /// </summary>
    [ObservableProperty] private int _errorListFilterMode;
    [ObservableProperty] private string _selectedErrorSource = AllSources;
    [ObservableProperty] private bool _showErrors = true;
    [ObservableProperty] private bool _showWarnings = true;
    [ObservableProperty] private bool _showHints = true;
    [ObservableProperty] private int _errorCount;
    [ObservableProperty] private int _warningCount;
    [ObservableProperty] private int _hintCount;
    [ObservableProperty] private ErrorListItem? _selectedItem;

    public ErrorListViewModel(IErrorService errorService, IProjectExplorerService projectExplorerService, IDockService dockService)
        : base("ErrorList", "Error List")
    {
        _errorService = errorService;
        _projectExplorerService = projectExplorerService;
        _dockService = dockService;
        // Refilters on any change to the errors, the project list, the project explorer or the
        // dock service.
        errorService.Errors.CollectionChanged += (_, _) => Filter();
        projectExplorerService.Projects.CollectionChanged += (_, _) => Filter();
        ((INotifyPropertyChanged)projectExplorerService).PropertyChanged += (_, _) => Filter();
        ((INotifyPropertyChanged)dockService).PropertyChanged += (_, _) => Filter();
    }

    public ObservableCollection<ErrorListItem> FilteredErrors { get; } = [];

    public ObservableCollection<string> ErrorSources { get; } = [AllSources];

    /// <summary>
    /// Setting this raises no notification and does not refilter; the change takes effect on the
    /// next Filter call.
    /// </summary>
    public string? SearchString { get; set; }

    partial void OnErrorListFilterModeChanged(int value) => Filter();

    partial void OnSelectedErrorSourceChanged(string value) => Filter();

    partial void OnShowErrorsChanged(bool value) => Filter();

    partial void OnShowWarningsChanged(bool value) => Filter();

    partial void OnShowHintsChanged(bool value) => Filter();

    private bool InScope(ErrorListItem item) => ErrorListFilterMode switch
    {
        0 => _projectExplorerService.Projects.Contains(item.Root!),
        1 => item.Root == _projectExplorerService.ActiveProject,
        _ => item.File?.FullPath == _dockService.CurrentDocument?.FullPath
    };

    private bool Shown(ErrorType type) => type switch
    {
        ErrorType.Error => ShowErrors,
        ErrorType.Warning => ShowWarnings,
        _ => ShowHints
    };

    public void Filter()
    {
        // Sources are only ever added, so a source stays selectable after its errors are gone.
        foreach (var source in _errorService.Errors.Select(e => e.Source).Distinct().Except(ErrorSources).ToList()) ErrorSources.Add(source);
        var items = _errorService.Errors.Where(InScope)
            .Where(e => SelectedErrorSource == AllSources || e.Source == SelectedErrorSource)
            .Where(e => string.IsNullOrEmpty(SearchString) || e.Description.Contains(SearchString, StringComparison.OrdinalIgnoreCase))
            .ToList();
        // The counts ignore the type switches, so each still shows how many items of that type a
        // switch would reveal.
        ErrorCount = items.Count(e => e.Type == ErrorType.Error);
        WarningCount = items.Count(e => e.Type == ErrorType.Warning);
        HintCount = items.Count(e => e.Type == ErrorType.Hint);
        FilteredErrors.Clear();
        foreach (var item in items.Where(e => Shown(e.Type))) FilteredErrors.Add(item);
    }

    public async Task GoToErrorAsync()
    {
        // Only items with a file can be opened; a StartLine of 0 or less opens the file without
        // moving the caret.
        if (SelectedItem?.File is { } file) await _dockService.OpenFileAsync(file.FullPath, SelectedItem.StartLine);
    }
}
