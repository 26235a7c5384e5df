using SelvoTix.Essentials.Enums;

namespace SelvoTix.Essentials.Models;

/// <summary>A row of the error list: what a source reports at a line of a file.</summary>
public class ErrorListItem(string description, ErrorType type, string source, IProjectRoot? root, IProjectFile? file, int startLine)
{
    public string Description { get; } = description;

    public ErrorType Type { get; } = type;

    public string Source { get; } = source;

    public IProjectRoot? Root { get; } = root;

    public IProjectFile? File { get; } = file;

    public int StartLine { get; } = startLine;
}
