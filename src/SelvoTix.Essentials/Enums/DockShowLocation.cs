namespace SelvoTix.Essentials.Enums;

/// <summary>
/// Where a tool docks: only the left side or the bottom.
/// </summary>
public enum DockShowLocation
{
    Left,
    Bottom
}
