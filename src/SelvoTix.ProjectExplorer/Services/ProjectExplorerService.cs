/*
 * Project types are registered by file extension together with a loader, and registering one
 * reopens the matching projects saved from the last run. File operations change the disk first and
 * then sync the affected folders so their trees match. Each opened project gets a recursive
 * watcher whose create, delete and rename events post a resync of that project to the UI thread.
 * The list of open project files is rewritten to projects.json in the app data directory whenever
 * a project opens or closes.
 */
using System.Collections.ObjectModel;
using System.Text.Json;
using Avalonia.Controls.Notifications;
using Avalonia.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using SelvoTix.Essentials.Models;
using SelvoTix.Essentials.Services;
using SelvoTix.Essentials.ViewModels;
using SelvoTix.ProjectSystem.Models;

namespace SelvoTix.ProjectExplorer.Services;

/// <summary>
/// The open projects and the file work on them. Each project is watched, so that what changes on disk
/// shows in its tree; the open projects are opened again at the next start.
/// </summary>
public partial class ProjectExplorerService : ObservableObject, IProjectExplorerService
{
    private readonly IWindowService _windowService;
    private readonly string _openProjectsFile;
    /// <summary>
    /// Project files open at the end of the last run, read once here; each registration reopens
    /// those with its extension.
    /// </summary>
    private readonly List<string> _openProjectFiles;
    /// <summary>
    /// One watcher per open project, disposed when the project closes.
    /// </summary>
    private readonly Dictionary<IProjectRoot, FileSystemWatcher> _watchers = new();

    [ObservableProperty] private IProjectRoot? _activeProject;

    public ProjectExplorerService(IPaths paths, IWindowService windowService)
    {
        _windowService = windowService;
        _openProjectsFile = Path.Combine(paths.AppDataDirectory, "projects.json");
        // A missing file or a JSON null gives an empty list.
        _openProjectFiles = File.Exists(_openProjectsFile)
            ? JsonSerializer.Deserialize<List<string>>(File.ReadAllText(_openProjectsFile)) ?? []
            : [];
    }

    /// <summary>
    /// Keyed by extension with its leading dot, as Path.GetExtension returns it.
    /// </summary>
    public Dictionary<string, Func<string, IProjectRoot>> ProjectTypes { get; } = new();

    public List<Action<IReadOnlyList<IProjectExplorerNode>, IList<MenuItemViewModel>>> ContextMenus { get; } = [];

    public ObservableCollection<IProjectRoot> Projects { get; } = [];

    public void RegisterProjectType(string extension, Func<string, IProjectRoot> load)
    {
        ProjectTypes[extension] = load;
        // Only saved files that still exist are opened. Registering the same extension again
        // replaces the loader and tries those files again, and projects already open are only made
        // active.
        foreach (var file in _openProjectFiles.Where(f => f.EndsWith(extension) && File.Exists(f)).ToList()) _ = OpenProjectAsync(file);
    }

    public void RegisterContextMenu(Action<IReadOnlyList<IProjectExplorerNode>, IList<MenuItemViewModel>> addItems) =>
        ContextMenus.Add(addItems);

    public Task<IProjectRoot?> OpenProjectAsync(string projectFilePath)
    {
        // Normalized so one project file reached by different paths opens once; every project must
        // be a ProjectRoot for the cast below.
        projectFilePath = Path.GetFullPath(projectFilePath);
        var root = Projects.FirstOrDefault(p => ((ProjectRoot)p).ProjectFilePath == projectFilePath);
        // An unknown extension leaves root null, keeps ActiveProject as it is and returns null.
        if (root == null && ProjectTypes.TryGetValue(Path.GetExtension(projectFilePath), out var load))
        {
            var project = (ProjectRoot)load(projectFilePath);
            // Gives the project's entries their rename action, which runs Rename below.
            project.RenameEntry = Rename;
            project.Sync();
            Projects.Add(project);
            var watcher = new FileSystemWatcher(project.FullPath) { IncludeSubdirectories = true };
            // Watcher events arrive off the UI thread, so the resync is posted to it. Any create,
            // delete or rename resyncs the whole project, and content changes are not subscribed.
            FileSystemEventHandler changed = (_, _) => Dispatcher.UIThread.Post(project.Sync);
            watcher.Created += changed;
            watcher.Deleted += changed;
            watcher.Renamed += (_, _) => Dispatcher.UIThread.Post(project.Sync);
            watcher.EnableRaisingEvents = true;
            _watchers[project] = watcher;
            root = project;
            SaveOpenProjects();
        }
        // An already open project is just made active.
        ActiveProject = root ?? ActiveProject;
        return Task.FromResult(root);
    }

    public async Task<IProjectRoot?> CreateProjectAsync(string projectFilePath)
    {
        var name = Path.GetFileNameWithoutExtension(projectFilePath);
        var folder = Path.GetDirectoryName(projectFilePath)!;
        // Keeps each project in a folder named after it: picking .../Projects/Demo.ext gives
        // .../Projects/Demo/Demo.ext, while .../Demo/Demo.ext stays as it is.
        if (Path.GetFileName(folder) != name) projectFilePath = Path.Combine(folder, name, Path.GetFileName(projectFilePath));
        Directory.CreateDirectory(Path.GetDirectoryName(projectFilePath)!);
        // An existing project file is kept and simply opened; a new one starts as an empty JSON
        // object.
        if (!File.Exists(projectFilePath)) await File.WriteAllTextAsync(projectFilePath, "{}");
        return await OpenProjectAsync(projectFilePath);
    }

    public void CloseProject(IProjectRoot project)
    {
        Projects.Remove(project);
        _watchers.Remove(project, out var watcher);
        watcher?.Dispose();
        // Closing the active project activates the first one left, or none.
        if (ActiveProject == project) ActiveProject = Projects.FirstOrDefault();
        SaveOpenProjects();
    }

    public bool CreateFile(IProjectFolder folder, string name) => Create(folder, name, path => File.WriteAllText(path, ""));

    public bool CreateFolder(IProjectFolder folder, string name) => Create(folder, name, path => Directory.CreateDirectory(path));

    public void Rename(IProjectEntry entry, string name)
    {
        // Project roots are never renamed, and a taken or invalid name is refused with a
        // notification.
        if (entry is IProjectRoot || !IsFree(entry.TopFolder!, name)) return;
        var target = Path.Combine(entry.TopFolder!.FullPath, name);
        // Folders and files are moved by different calls. The header is set before syncing, so
        // Sync finds the entry under its new name and keeps the same object and its expanded state
        // instead of replacing it.
        if (entry is IProjectFolder) Directory.Move(entry.FullPath, target);
        else File.Move(entry.FullPath, target);
        ((ProjectEntry)entry).Header = name;
        Sync(entry.TopFolder);
    }

    public void Delete(IEnumerable<IProjectEntry> entries)
    {
        // Roots are skipped, and the list is taken before deleting; each entry's folder is synced
        // right after the entry goes.
        foreach (var entry in entries.Where(e => e is not IProjectRoot).ToList())
        {
            // Folders are deleted with everything in them.
            if (entry is IProjectFolder) Directory.Delete(entry.FullPath, true);
            else File.Delete(entry.FullPath);
            Sync(entry.TopFolder!);
        }
    }

    public void CopyInto(IProjectFolder folder, IEnumerable<string> paths, bool move = false)
    {
        // Trailing separators are trimmed so GetFileName yields the last name: "/a/b/" gives "b"
        // rather than an empty string.
        foreach (var path in paths.Select(p => Path.TrimEndingDirectorySeparator(p)).ToList())
        {
            var target = Path.Combine(folder.FullPath, Path.GetFileName(path));
            // A taken name skips only that path, with a notification; the other paths still go
            // through.
            if (!IsFree(folder, Path.GetFileName(path))) continue;
            // With move set, folders and files are moved; otherwise folders are copied recursively
            // and files are copied.
            if (move && Directory.Exists(path)) Directory.Move(path, target);
            else if (move) File.Move(path, target);
            else if (Directory.Exists(path)) CopyFolder(path, target);
            else File.Copy(path, target);
        }
        // Every project is resynced, because a moved source may sit in another open project as
        // well as the target.
        foreach (var project in Projects.Cast<ProjectRoot>()) project.Sync();
    }

    private static void CopyFolder(string source, string target)
    {
        Directory.CreateDirectory(target);
        // Files first, then each subfolder recursively; nothing is filtered, so dot-names are
        // copied too.
        foreach (var file in Directory.GetFiles(source)) File.Copy(file, Path.Combine(target, Path.GetFileName(file)));
        foreach (var folder in Directory.GetDirectories(source)) CopyFolder(folder, Path.Combine(target, Path.GetFileName(folder)));
    }

    private bool Create(IProjectFolder folder, string name, Action<string> create)
    {
        if (!IsFree(folder, name)) return false;
        create(Path.Combine(folder.FullPath, name));
        // Expanded so the new entry is visible right away.
        folder.IsExpanded = true;
        Sync(folder);
        return true;
    }

    /// <summary>A name is refused, with a message, when it is empty, no file name or already taken in the folder.</summary>
    private bool IsFree(IProjectFolder folder, string name)
    {
        var path = Path.Combine(folder.FullPath, name);
        // Checked in order: a blank name, then "." or ".." or a character not allowed in file
        // names, then an existing file or folder of that name. For example, "a/b" is refused as no
        // valid file name.
        var refusal = string.IsNullOrWhiteSpace(name) ? "A name cannot be empty."
            : name is "." or ".." || name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 ? $"\"{name}\" is no valid file name."
            : File.Exists(path) || Directory.Exists(path) ? $"\"{name}\" already exists in {folder.Header}."
            : null;
        if (refusal != null) _windowService.ShowNotification("Name refused", refusal, NotificationType.Error);
        return refusal == null;
    }

    /// <summary>
    /// Requires ProjectFolder instances; the cast throws for other folder types.
    /// </summary>
    private static void Sync(IProjectFolder folder) => ((ProjectFolder)folder).Sync();

    /// <summary>
    /// Writes a JSON array of the open project file paths, in the order of Projects.
    /// </summary>
    private void SaveOpenProjects() => File.WriteAllText(_openProjectsFile,
        JsonSerializer.Serialize(Projects.Select(p => ((ProjectRoot)p).ProjectFilePath)));
}
