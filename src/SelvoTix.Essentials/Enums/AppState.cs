namespace SelvoTix.Essentials.Enums;

/// <summary>
/// Only these two states exist; Idle is the default value of 0.
/// </summary>
public enum AppState
{
    Idle,
    Loading
}
