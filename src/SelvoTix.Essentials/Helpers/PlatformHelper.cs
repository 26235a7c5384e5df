using Avalonia;

namespace SelvoTix.Essentials.Helpers;

public static class PlatformHelper
{
    /// <summary>The rounding of a window's bottom corners: Windows draws them round, other systems square.</summary>
    public static CornerRadius WindowsCornerRadiusBottom { get; } =
        OperatingSystem.IsWindows() ? new CornerRadius(0, 0, 8, 8) : new CornerRadius(0);
}
