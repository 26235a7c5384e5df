/*
 * Maps a LibGit2Sharp file status to one letter and to a brush for the change list. The brush
 * converter runs the letter converter and colours by its result, so the two agree on precedence.
 */
using Avalonia.Data.Converters;
using Avalonia.Media;
using LibGit2Sharp;

namespace SelvoTix.SourceControl.Converters;

/// <summary>The letter and colour that show the state of a changed file.</summary>
public static class SourceControlConverters
{
    /// <summary>
    /// Flags can combine, and the first matching arm wins. A conflicted file shows C whatever else
    /// is set, and a file both new in the index and modified in the work folder shows A. Anything
    /// without these flags, such as a plain modification, shows M.
    /// </summary>
    public static readonly IValueConverter ChangeStatusCharConverter = new FuncValueConverter<FileStatus, string>(state => state switch
    {
        _ when state.HasFlag(FileStatus.Conflicted) => "C",
        _ when state.HasFlag(FileStatus.NewInWorkdir) || state.HasFlag(FileStatus.NewInIndex) => "A",
        _ when state.HasFlag(FileStatus.DeletedFromWorkdir) || state.HasFlag(FileStatus.DeletedFromIndex) => "D",
        _ when state.HasFlag(FileStatus.RenamedInWorkdir) || state.HasFlag(FileStatus.RenamedInIndex) => "R",
        _ => "M"
    });

    /// <summary>
    /// R and M both get the default blue.
    /// </summary>
    public static readonly IValueConverter ChangeStatusBrushConverter = new FuncValueConverter<FileStatus, IBrush>(state =>
        (string)ChangeStatusCharConverter.Convert(state, typeof(string), null, System.Globalization.CultureInfo.InvariantCulture)! switch
        {
            "A" => Brushes.SeaGreen,
            "D" => Brushes.IndianRed,
            "C" => Brushes.DarkOrange,
            _ => Brushes.SteelBlue
        });
}
