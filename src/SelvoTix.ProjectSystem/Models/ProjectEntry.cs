/*
 * Models a project's files and folders as a tree that mirrors the disk. Each entry knows its
 * containing folder and builds its path by joining that folder's path with its header, up to the
 * root, whose path is the project file's directory. Folders rebuild their children from the disk
 * on Sync and recurse into subfolders. New files are made by the root, so a project type can
 * supply its own file class.
 */
using System.Collections.ObjectModel;
using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using SelvoTix.Essentials.Models;

namespace SelvoTix.ProjectSystem.Models;

/// <summary>A file or folder of a project, named by its header inside its top folder.</summary>
public abstract partial class ProjectEntry(string header, IProjectFolder? topFolder) : ObservableObject, IProjectEntry
{
    [ObservableProperty] private string _header = header;

    [ObservableProperty] private bool _isExpanded;

    public IProjectFolder? TopFolder { get; } = topFolder;

    /// <summary>
    /// Recursive: a root overrides this, so every chain ends there; changing the header changes the
    /// path.
    /// </summary>
    public virtual string FullPath => Path.Combine(TopFolder!.FullPath, Header);

    public virtual IProjectRoot Root => TopFolder!.Root;

    public IImage? Icon => null;

    /// <summary>
    /// Plain entries have no children; folders override this.
    /// </summary>
    public virtual ObservableCollection<IProjectExplorerNode>? Children => null;

    public IBrush? Background => null;

    public virtual FontWeight FontWeight => FontWeight.Normal;

    public double TextOpacity => 1;

    public IEnumerable<IImage>? RightIcons => null;

    public IEnumerable<IImage>? IconOverlays => null;

    /// <summary>
    /// Null until the root has a rename action; otherwise a new delegate bound to this entry is
    /// built on each read.
    /// </summary>
    public Action<string>? RequestRename => (Root as ProjectRoot)?.RenameEntry is { } rename ? name => rename(this, name) : null;
}

public class ProjectFile(string header, IProjectFolder topFolder) : ProjectEntry(header, topFolder), IProjectFile
{
    public string Extension => Path.GetExtension(Header);
}

public class ProjectFolder(string header, IProjectFolder? topFolder) : ProjectEntry(header, topFolder), IProjectFolder
{
    public override ObservableCollection<IProjectExplorerNode> Children { get; } = [];

    /// <summary>Brings the children in line with the folder on disk, folders first, each sorted by name.</summary>
    public void Sync()
    {
        // Folders first, then files, each sorted by name. Names starting with a dot are left out,
        // and a folder missing on disk gives an empty list, which empties the children.
        var onDisk = Directory.Exists(FullPath)
            ? Directory.GetDirectories(FullPath).Select(d => (Name: Path.GetFileName(d), Folder: true)).Order()
                .Concat(Directory.GetFiles(FullPath).Select(f => (Name: Path.GetFileName(f), Folder: false)).Order())
                .Where(e => !e.Name.StartsWith('.')).ToList()
            : [];
        // Children not on disk, or on disk as the other kind (a file replaced by a folder of the
        // same name), are removed first.
        foreach (var child in Children.Cast<ProjectEntry>().Where(c => !onDisk.Contains((c.Header, c is ProjectFolder))).ToList())
            Children.Remove(child);
        // Each disk name is then put at index i: kept if already there, moved up from later in the
        // list, or created. Example: children [b, c] and disk [a, b]: c is removed, a is inserted
        // at 0, and b is then in place at 1.
        for (var i = 0; i < onDisk.Count; i++)
        {
            var (name, folder) = onDisk[i];
            if (i < Children.Count && ((ProjectEntry)Children[i]).Header == name) continue;
            var later = Children.Skip(i + 1).Cast<ProjectEntry>().FirstOrDefault(c => c.Header == name);
            if (later != null) Children.Move(Children.IndexOf(later), i);
            else Children.Insert(i, folder ? new ProjectFolder(name, this) : ((ProjectRoot)Root).CreateFile(name, this));
        }
        // Recurses, so one Sync of a root covers the whole project.
        foreach (var child in Children.OfType<ProjectFolder>()) child.Sync();
    }
}

/// <summary>A project: the folder that holds its project file.</summary>
public class ProjectRoot : ProjectFolder, IProjectRoot
{
    /// <summary>
    /// The header is the project file name without extension; a root has no containing folder and
    /// starts expanded.
    /// </summary>
    public ProjectRoot(string projectFilePath) : base(Path.GetFileNameWithoutExtension(projectFilePath), null)
    {
        ProjectFilePath = Path.GetFullPath(projectFilePath);
        IsExpanded = true;
    }

    public string ProjectFilePath { get; }

    public override string FullPath => Path.GetDirectoryName(ProjectFilePath)!;

    public override IProjectRoot Root => this;

    public override FontWeight FontWeight => FontWeight.Bold;

    /// <summary>Renames an entry of the project on disk; set by the explorer that shows the project.</summary>
    public Action<IProjectEntry, string>? RenameEntry { get; set; }

    /// <summary>
    /// Override to give a project type its own file entries; Sync calls this for every new file it
    /// finds.
    /// </summary>
    public virtual ProjectFile CreateFile(string header, IProjectFolder folder) => new(header, folder);
}
