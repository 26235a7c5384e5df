using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;

namespace SelvoTix.Essentials.ViewModels;

/// <summary>The view model of a dock tool; the dock shows the view that the view locator finds for it.</summary>
public class ExtendedTool(string id, string title) : ObservableObject
{
    public string Id { get; } = id;

    public string Title { get; } = title;
}

/// <summary>The view model of a document of the document area.</summary>
public class ExtendedDocument(string id, string title) : ExtendedTool(id, title)
{
    /// <summary>The file it shows, if any.</summary>
    public string? FullPath { get; init; }

    public string? Extension => Path.GetExtension(FullPath);

    public virtual ICommand? Undo => null;

    public virtual ICommand? Redo => null;
}
