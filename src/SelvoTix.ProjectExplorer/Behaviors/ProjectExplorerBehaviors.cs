/*
 * Lets tree items be dragged and handles drops on the project tree. A dropped tree entry is moved
 * into the folder under the pointer, and files from outside the app are copied there, both through
 * the explorer view model.
 */
using Avalonia;
using Avalonia.Input;
using Avalonia.Platform.Storage;
using Avalonia.Xaml.Interactions.DragAndDrop;
using SelvoTix.Essentials.Models;
using SelvoTix.ProjectExplorer.ViewModels;

namespace SelvoTix.ProjectExplorer.Behaviors;

/// <summary>Drags the entry of a tree item.</summary>
public class TreeDragBehavior : ContextDragBehavior;

/// <summary>
/// Entries dragged onto a folder of the tree move there; files dropped from outside are copied in.
/// </summary>
public class ProjectExplorerViewDropHandler : DropHandlerBase
{
    /// <summary>
    /// The folder under the pointer: a folder item itself, or the folder that holds a file item;
    /// anything else gives null, which refuses the drop.
    /// </summary>
    private static IProjectFolder? Target(DragEventArgs e) =>
        (e.Source as StyledElement)?.DataContext switch { IProjectFolder folder => folder, IProjectEntry entry => entry.TopFolder, _ => null };

    public override bool Validate(object? sender, DragEventArgs e, object? sourceContext, object? targetContext, object? state) =>
        targetContext is ProjectExplorerViewModel && Target(e) != null && (sourceContext is IProjectEntry || e.Data.Contains(DataFormats.Files));

    public override bool Execute(object? sender, DragEventArgs e, object? sourceContext, object? targetContext, object? state)
    {
        // Rechecked so the cast and the ! operators below rest on the same conditions.
        if (!Validate(sender, e, sourceContext, targetContext, state)) return false;
        var vm = (ProjectExplorerViewModel)targetContext!;
        // An entry from the tree is moved; otherwise the drag carries files, whose local paths are
        // copied, and files without a local path are skipped.
        if (sourceContext is IProjectEntry entry) vm.Move(entry, Target(e)!);
        else vm.CopyInto(Target(e)!, e.Data.GetFiles()!.Select(f => f.TryGetLocalPath()).OfType<string>());
        return true;
    }
}
