using Avalonia.Media;
using LibGit2Sharp;

namespace SelvoTix.SourceControl.Models;

/// <summary>A changed file of the repository, as a row of the change list shows it.</summary>
public record ChangeItemModel(StatusEntry Status)
{
    public FileIcon IconModel { get; } = new(null);
}

public record FileIcon(IImage? Icon);
