using System.Collections.ObjectModel;
using SelvoTix.Essentials.Models;

namespace SelvoTix.Essentials.Services;

public interface IErrorService
{
    ObservableCollection<ErrorListItem> Errors { get; }

    /// <summary>Replaces what a source reported before, for one file or, without one, for all files.</summary>
    void RefreshErrors(IEnumerable<ErrorListItem> items, string source, IProjectFile? file = null);

    void Clear(string source);
}
