/*
 * Tracks running processes as a stack: the last one added is active, and the static "Ready"
 * process stands in when none remain. Each add or remove raises a change of ActiveProcess so bound
 * status displays refresh. Termination asks the user first, and only for a process that has a
 * terminate action.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using SelvoTix.Essentials.Enums;
using SelvoTix.Essentials.Models;
using SelvoTix.Essentials.Services;

namespace SelvoTix.Core.Services;

public class ApplicationStateService(IWindowService windowService) : ObservableObject, IApplicationStateService
{
    private static readonly ApplicationProcess Idle = new("Ready", AppState.Idle, null);
    private readonly List<ApplicationProcess> _processes = [];

    /// <summary>
    /// Removing a process that is not the last leaves the active one unchanged.
    /// </summary>
    public ApplicationProcess ActiveProcess => _processes.LastOrDefault() ?? Idle;

    public ApplicationProcess AddState(string statusMessage, AppState state = AppState.Loading, Action? terminate = null)
    {
        var process = new ApplicationProcess(statusMessage, state, terminate);
        _processes.Add(process);
        OnPropertyChanged(nameof(ActiveProcess));
        return process;
    }

    public void RemoveState(ApplicationProcess process)
    {
        // Removing an unknown or already removed process changes nothing but still raises the
        // notification.
        _processes.Remove(process);
        OnPropertyChanged(nameof(ActiveProcess));
    }

    public async Task TerminateActiveDialogAsync()
    {
        // Captured before the await, so a Yes applies to the process the user was asked about,
        // even if others were added meanwhile.
        var process = ActiveProcess;
        if (process.Terminate != null &&
            await windowService.ShowYesNoAsync("Terminate", $"Do you want to terminate \"{process.StatusMessage}\"?"))
            process.Terminate();
    }
}
