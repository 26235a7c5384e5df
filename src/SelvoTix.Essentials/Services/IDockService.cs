using Dock.Model.Controls;
using SelvoTix.Essentials.Enums;
using SelvoTix.Essentials.ViewModels;

namespace SelvoTix.Essentials.Services;

public interface IDockService
{
    IRootDock? Layout { get; }

    /// <summary>The active document of the document area.</summary>
    ExtendedDocument? CurrentDocument { get; }

    /// <summary>Adds a tool to the layout and to the View menu.</summary>
    void RegisterTool(ExtendedTool tool, DockShowLocation location);

    /// <summary>Shows and activates a registered tool, also after it was closed.</summary>
    void Show(string toolId);

    /// <summary>Opens the file in an editor, or activates its editor, and moves the caret to the line (from 1).</summary>
    Task<ExtendedDocument?> OpenFileAsync(string fullPath, int line = 0);
}
