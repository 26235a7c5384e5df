using SelvoTix.Essentials.Enums;

namespace SelvoTix.Essentials.Models;

public class ApplicationProcess(string statusMessage, AppState state, Action? terminate)
{
    public string StatusMessage { get; } = statusMessage;

    public AppState State { get; } = state;

    /// <summary>Ends the process; null when it cannot be ended.</summary>
    public Action? Terminate { get; } = terminate;
}
