using SelvoTix.Essentials.Enums;
using SelvoTix.Essentials.Models;

namespace SelvoTix.Essentials.Services;

/// <summary>The long work that the status bar shows.</summary>
public interface IApplicationStateService
{
    /// <summary>The newest running process, or an idle one.</summary>
    ApplicationProcess ActiveProcess { get; }

    ApplicationProcess AddState(string statusMessage, AppState state = AppState.Loading, Action? terminate = null);

    void RemoveState(ApplicationProcess process);

    /// <summary>Asks for confirmation, then terminates the active process.</summary>
    Task TerminateActiveDialogAsync();
}
