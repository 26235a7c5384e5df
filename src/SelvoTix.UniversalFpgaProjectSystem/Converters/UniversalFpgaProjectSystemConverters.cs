using Avalonia;
using Avalonia.Controls;
using Avalonia.Data.Converters;

namespace SelvoTix.UniversalFpgaProjectSystem.Converters;

public static class UniversalFpgaProjectSystemConverters
{
    /// <summary>A star row while the value is set, else the length given as parameter.</summary>
    public static readonly IValueConverter ObjectNotNullToStarGridLengthConverter =
        new FuncValueConverter<object?, GridLength, GridLength>((value, parameter) => value != null ? GridLength.Star : parameter);

    /// <summary>Moves a pin left by the width of the label before it, so that the pin stays at its place.</summary>
    public static readonly IValueConverter HorizontalLabelMarginConverter =
        new FuncValueConverter<double, Thickness>(width => new Thickness(-width, 0, 0, 0));
}
