using System.Collections.ObjectModel;
using Avalonia.Controls;
using Avalonia.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SelvoTix.Essentials.Models;
using SelvoTix.Essentials.Services;
using SelvoTix.Essentials.ViewModels;
using SelvoTix.ProjectSystem.Models;

namespace SelvoTix.LibraryExplorer.ViewModels;

/// <summary>The libraries: each folder of the app data <c>Libraries</c> folder, with its folders and files.</summary>
public partial class LibraryExplorerViewModel : ExtendedTool
{
    private readonly IProjectExplorerService _projectExplorerService;
    private readonly IDockService _dockService;
    private readonly ProjectFolder _libraries;
    private readonly FileSystemWatcher _watcher;

    [ObservableProperty] private IEnumerable<IProjectExplorerNode> _items;

    public LibraryExplorerViewModel(IPaths paths, IProjectExplorerService projectExplorerService, IDockService dockService)
        : base("LibraryExplorer", "Library Explorer")
    {
        _projectExplorerService = projectExplorerService;
        _dockService = dockService;
        // The libraries folder itself is the invisible top of the tree; its own entries are the roots.
        _libraries = new ProjectRoot(Path.Combine(paths.LibrariesDirectory, ".libraries"));
        // Synced once here; afterwards only the watcher events below sync the tree.
        _libraries.Sync();
        _items = _libraries.Children;
        // Watches the whole libraries folder tree. Only creating, deleting and renaming entries
        // resync; edits to file contents do not.
        _watcher = new FileSystemWatcher(paths.LibrariesDirectory) { IncludeSubdirectories = true, EnableRaisingEvents = true };
        // Watcher events arrive on a worker thread, so the sync is posted to the UI thread, where
        // the bound tree is changed.
        _watcher.Created += (_, _) => Dispatcher.UIThread.Post(_libraries.Sync);
        _watcher.Deleted += (_, _) => Dispatcher.UIThread.Post(_libraries.Sync);
        _watcher.Renamed += (_, _) => Dispatcher.UIThread.Post(_libraries.Sync);
    }

    public string? SearchString { get; set; }

    public ObservableCollection<IProjectExplorerNode> SelectedItems { get; } = [];

    public ObservableCollection<MenuItemViewModel> TreeViewContextMenu { get; } = [];

    /// <summary>
    /// An empty search shows the roots as a tree. Any other text gives a flat list of every
    /// matching descendant, matched case-insensitively.
    /// </summary>
    public void OnSearch() => Items = string.IsNullOrEmpty(SearchString)
        ? _libraries.Children
        : _libraries.Descendants().Where(n => n.Header.Contains(SearchString, StringComparison.OrdinalIgnoreCase)).ToList();

    public async Task DoubleTap(IProjectExplorerNode node)
    {
        if (node is IProjectFile file) await _dockService.OpenFileAsync(file.FullPath);
        else node.IsExpanded = !node.IsExpanded;
    }

    public void ConstructContextMenu(TopLevel topLevel)
    {
        TreeViewContextMenu.Clear();
        // The paths are taken when the menu is built, so the command copies what was selected at
        // right-click time.
        var paths = SelectedItems.OfType<IProjectEntry>().Select(e => e.FullPath).ToList();
        // Disabled while no project is active or while no selected node has a path.
        TreeViewContextMenu.Add(new MenuItemViewModel("Copy to Active Project")
        {
            Command = new RelayCommand(() => _projectExplorerService.CopyInto(_projectExplorerService.ActiveProject!, paths),
                () => _projectExplorerService.ActiveProject != null && paths.Count > 0)
        });
    }
}
