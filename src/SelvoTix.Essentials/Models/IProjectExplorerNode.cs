using System.Collections.ObjectModel;
using Avalonia.Media;

namespace SelvoTix.Essentials.Models;

/// <summary>A node of an explorer tree, as its template draws it.</summary>
public interface IProjectExplorerNode
{
    string Header { get; }

    IImage? Icon { get; }

    ObservableCollection<IProjectExplorerNode>? Children { get; }

    bool IsExpanded { get; set; }

    IBrush? Background { get; }

    FontWeight FontWeight { get; }

    double TextOpacity { get; }

    IEnumerable<IImage>? RightIcons { get; }

    IEnumerable<IImage>? IconOverlays { get; }
}

/// <summary>A file, folder or project on disk.</summary>
public interface IProjectEntry : IProjectExplorerNode
{
    string FullPath { get; }

    IProjectFolder? TopFolder { get; }

    IProjectRoot Root { get; }

    /// <summary>Renames the entry on disk to the given name.</summary>
    Action<string>? RequestRename { get; }
}

public interface IProjectFolder : IProjectEntry
{
}

public interface IProjectFile : IProjectEntry
{
    string Extension { get; }
}

public interface IProjectRoot : IProjectFolder
{
}
