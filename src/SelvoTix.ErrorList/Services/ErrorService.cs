using System.Collections.ObjectModel;
using SelvoTix.Essentials.Models;
using SelvoTix.Essentials.Services;

namespace SelvoTix.ErrorList.Services;

public class ErrorService : IErrorService
{
    public ObservableCollection<ErrorListItem> Errors { get; } = [];

    /// <summary>
    /// For a source, removes its errors for the given file, or all of them when no file is given,
    /// then adds the new items.
    /// </summary>
    public void RefreshErrors(IEnumerable<ErrorListItem> items, string source, IProjectFile? file = null)
    {
        // Copied to a list first, because removing items while enumerating the collection would
        // throw.
        foreach (var old in Errors.Where(e => e.Source == source && (file == null || e.File?.FullPath == file.FullPath)).ToList())
            Errors.Remove(old);
        foreach (var item in items) Errors.Add(item);
    }

    /// <summary>
    /// Removes every error of that source and adds none.
    /// </summary>
    public void Clear(string source) => RefreshErrors([], source);
}
