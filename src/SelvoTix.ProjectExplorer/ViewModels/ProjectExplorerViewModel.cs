/*
 * Drives the project explorer tool: it exposes the service's projects and active project to the
 * tree, keeps the selection, and turns user actions into service calls. The tree shows either the
 * live project collection or a flat list of search hits. The context menu is rebuilt from the
 * current selection on each call, and the service's registered extenders add their items last.
 * Clipboard copy and paste exchange full paths as newline-separated text, and drag moves use the
 * same copy routine with moving turned on.
 */
using System.Collections.ObjectModel;
using Avalonia.Controls;
using Avalonia.Input.Platform;
using Avalonia.Platform.Storage;
using Avalonia.VisualTree;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SelvoTix.Essentials.Controls;
using SelvoTix.Essentials.Models;
using SelvoTix.Essentials.Services;
using SelvoTix.Essentials.ViewModels;
using SelvoTix.ProjectExplorer.Services;

namespace SelvoTix.ProjectExplorer.ViewModels;

public partial class ProjectExplorerViewModel : ExtendedTool
{
    private readonly ProjectExplorerService _service;
    private readonly IWindowService _windowService;
    private readonly IDockService _dockService;
    private readonly IPaths _paths;

    /// <summary>
    /// Starts as the live project collection; a search replaces it with a fixed list.
    /// </summary>
    [ObservableProperty] private IEnumerable<IProjectExplorerNode> _items;

    [ObservableProperty] private string? _searchString;

    public ProjectExplorerViewModel(ProjectExplorerService service, IWindowService windowService, IDockService dockService,
        IApplicationStateService applicationStateService, IPaths paths) : base("ProjectExplorer", "Project Explorer")
    {
        _service = service;
        _paths = paths;
        _windowService = windowService;
        _dockService = dockService;
        ApplicationStateService = applicationStateService;
        _items = service.Projects;
        // Relays the service's ActiveProject changes, since this property only forwards to the
        // service; the names match because both properties are called ActiveProject.
        service.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == nameof(ActiveProject)) OnPropertyChanged(nameof(ActiveProject));
        };
    }

    public IApplicationStateService ApplicationStateService { get; }

    public ObservableCollection<IProjectRoot> Projects => _service.Projects;

    public IProjectRoot? ActiveProject
    {
        get => _service.ActiveProject;
        set => _service.ActiveProject = value;
    }

    public ObservableCollection<IProjectExplorerNode> SelectedItems { get; } = [];

    public ObservableCollection<MenuItemViewModel> TreeViewContextMenu { get; } = [];

    /// <summary>
    /// The folder that receives pastes: the last selected item if it is a folder, otherwise that
    /// entry's containing folder; other node types give null.
    /// </summary>
    private IProjectFolder? SelectedFolder =>
        SelectedItems.LastOrDefault() switch { IProjectFolder folder => folder, IProjectEntry entry => entry.TopFolder, _ => null };

    public async Task NewProjectAsync()
    {
        // New projects use the first registered extension, and the picker starts in the projects
        // directory.
        var extension = _service.ProjectTypes.Keys.First();
        var storage = _windowService.TopLevel!.StorageProvider;
        var file = await storage.SaveFilePickerAsync(new FilePickerSaveOptions
        {
            SuggestedStartLocation = await storage.TryGetFolderFromPathAsync(_paths.ProjectsDirectory),
            Title = "New Project", SuggestedFileName = "Project" + extension, DefaultExtension = extension,
            FileTypeChoices = [new FilePickerFileType("Project") { Patterns = ["*" + extension] }]
        });
        // A cancelled picker or a file without a local path does nothing; the service may place
        // the project in a folder of its own.
        if (file?.TryGetLocalPath() is { } path) await _service.CreateProjectAsync(path);
    }

    public async Task OpenProjectAsync()
    {
        var files = await _windowService.TopLevel!.StorageProvider.OpenFilePickerAsync(new FilePickerOpenOptions
        {
            Title = "Open Project",
            FileTypeFilter = [new FilePickerFileType("Project") { Patterns = _service.ProjectTypes.Keys.Select(e => "*" + e).ToList() }]
        });
        // Files open one after another, so the last one picked becomes active.
        foreach (var file in files) await _service.OpenProjectAsync(file.TryGetLocalPath()!);
    }

    public async Task DoubleTap(IProjectExplorerNode node)
    {
        // Files open in the dock; any other node toggles its expansion.
        if (node is IProjectFile file) await _dockService.OpenFileAsync(file.FullPath);
        else node.IsExpanded = !node.IsExpanded;
    }

    /// <summary>Shows the entries whose name holds the search text, or the projects when there is none.</summary>
    public void OnSearch() => Items = string.IsNullOrEmpty(SearchString)
        ? _service.Projects
        : _service.Projects.SelectMany(p => p.Descendants()).Where(n => n.Header.Contains(SearchString, StringComparison.OrdinalIgnoreCase)).ToList();

    public void ConstructContextMenu(TopLevel topLevel)
    {
        // Rebuilt on each call, so only items that fit the current selection appear.
        TreeViewContextMenu.Clear();
        var entries = SelectedItems.OfType<IProjectEntry>().ToList();
        // New File and New Folder appear only when exactly one folder is selected.
        if (entries is [IProjectFolder folder])
        {
            TreeViewContextMenu.Add(new MenuItemViewModel("New File") { Command = new RelayCommand(() => NewEntry(topLevel, folder, false)) });
            TreeViewContextMenu.Add(new MenuItemViewModel("New Folder") { Command = new RelayCommand(() => NewEntry(topLevel, folder, true)) });
        }
        // Rename needs exactly one selected entry that is not a project root.
        if (entries is [not IProjectRoot and var entry])
            TreeViewContextMenu.Add(new MenuItemViewModel("Rename") { Command = new RelayCommand(() => StartRename(topLevel, entry)) });
        // Delete needs at least one selected entry and no root among them.
        if (entries.Count > 0 && entries.All(e => e is not IProjectRoot))
            TreeViewContextMenu.Add(new MenuItemViewModel("Delete") { Command = new AsyncRelayCommand(DeleteSelectedDialog) });
        // Close Project appears only when exactly one project root is selected.
        if (entries is [IProjectRoot root])
            TreeViewContextMenu.Add(new MenuItemViewModel("Close Project") { Command = new RelayCommand(() => _service.CloseProject(root)) });
        // Registered extenders see every selected node, not just entries, and add to the same menu
        // after the built-in items.
        foreach (var addItems in _service.ContextMenus) addItems(SelectedItems.ToList(), TreeViewContextMenu);
    }

    /// <summary>Makes an entry with a free name and lets the user rename it in place.</summary>
    private void NewEntry(TopLevel topLevel, IProjectFolder folder, bool isFolder)
    {
        var baseName = isFolder ? "NewFolder" : "NewFile";
        // Counts up lazily until a name is free as both file and folder: with NewFile and NewFile1
        // taken, NewFile2 is chosen.
        var name = Enumerable.Range(0, int.MaxValue).Select(i => i == 0 ? baseName : baseName + i)
            .First(n => !Path.Exists(Path.Combine(folder.FullPath, n)));
        // Rename starts only if creation succeeded; the entry is found by header among the freshly
        // synced children.
        if (isFolder ? _service.CreateFolder(folder, name) : _service.CreateFile(folder, name))
            StartRename(topLevel, folder.Children!.OfType<IProjectEntry>().First(e => e.Header == name));
    }

    /// <summary>
    /// Posted to the UI thread to run later rather than now; if no RenamingTextBox has the entry as
    /// data context, nothing happens.
    /// </summary>
    private static void StartRename(TopLevel topLevel, IProjectEntry entry) => Avalonia.Threading.Dispatcher.UIThread.Post(() =>
        topLevel.GetVisualDescendants().OfType<RenamingTextBox>().FirstOrDefault(t => t.DataContext == entry)?.StartEdit());

    public async Task DeleteSelectedDialog()
    {
        // Roots are excluded, nothing is asked when no other entry is selected, and deletion waits
        // for a yes.
        var entries = SelectedItems.OfType<IProjectEntry>().Where(e => e is not IProjectRoot).ToList();
        if (entries.Count > 0 && await _windowService.ShowYesNoAsync("Delete",
                $"Delete {string.Join(", ", entries.Select(e => e.Header))} from disk?"))
            _service.Delete(entries);
    }

    public async Task CopyAsync()
    {
        var paths = SelectedItems.OfType<IProjectEntry>().Select(e => e.FullPath).ToList();
        // Full paths, one per line, in the form PasteAsync can read back; without a selection or a
        // clipboard nothing is copied.
        if (paths.Count > 0 && _windowService.TopLevel?.Clipboard is { } clipboard) await clipboard.SetTextAsync(string.Join('\n', paths));
    }

    public async Task PasteAsync()
    {
        if (SelectedFolder is not { } folder || _windowService.TopLevel?.Clipboard is not { } clipboard) return;
        // Files on the clipboard are used when the file query gives a result. When it gives null,
        // the clipboard text is split into lines and only existing paths are kept.
        var files = (await clipboard.TryGetFilesAsync())?.Select(f => f.TryGetLocalPath()).OfType<string>()
                    ?? ((await clipboard.TryGetTextAsync())?.Split('\n') ?? []).Where(Path.Exists);
        // Always a copy, never a move; the service skips taken names.
        _service.CopyInto(folder, files);
    }

    /// <summary>Moves the dragged entries, or all selected ones when the dragged entry is among them, into the folder.</summary>
    public void Move(IProjectEntry dragged, IProjectFolder folder)
    {
        // Dragging part of a selection takes the whole selection, while dragging an unselected
        // entry takes only that entry. For example, with A and B selected, dragging A moves both,
        // and dragging C moves only C.
        var entries = SelectedItems.Contains(dragged) ? SelectedItems.OfType<IProjectEntry>().ToList() : [dragged];
        // Skipped: roots, entries already in the target, the target itself, and any folder that
        // holds the target. Moving "/p/a" into "/p/a/b" is refused, because "/p/a/b" starts with
        // "/p/a" plus a separator.
        _service.CopyInto(folder, entries.Where(e => e is not IProjectRoot && e.TopFolder != folder &&
                                                      !folder.FullPath.StartsWith(e.FullPath + Path.DirectorySeparatorChar) && folder != e)
            .Select(e => e.FullPath), true);
    }

    public void CopyInto(IProjectFolder folder, IEnumerable<string> paths) => _service.CopyInto(folder, paths);
}
