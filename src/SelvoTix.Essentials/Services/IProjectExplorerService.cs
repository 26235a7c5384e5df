using System.Collections.ObjectModel;
using SelvoTix.Essentials.Models;
using SelvoTix.Essentials.ViewModels;

namespace SelvoTix.Essentials.Services;

public interface IProjectExplorerService
{
    /// <summary>The open projects, each a root of the explorer tree.</summary>
    ObservableCollection<IProjectRoot> Projects { get; }

    IProjectRoot? ActiveProject { get; set; }

    /// <summary>A kind of project: its file extension and how a project file of it is loaded.</summary>
    void RegisterProjectType(string extension, Func<string, IProjectRoot> load);

    /// <summary>Adds the entries of a part to the explorer's context menu for the selected nodes.</summary>
    void RegisterContextMenu(Action<IReadOnlyList<IProjectExplorerNode>, IList<MenuItemViewModel>> addItems);

    Task<IProjectRoot?> OpenProjectAsync(string projectFilePath);

    /// <summary>Copies files and folders into a folder of a project; names that exist there are refused.</summary>
    void CopyInto(IProjectFolder folder, IEnumerable<string> paths, bool move = false);
}
