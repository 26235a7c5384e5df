using System.Globalization;
using Avalonia.Data.Converters;
using Avalonia.Media.Imaging;
using Avalonia.Platform;

namespace SelvoTix.Essentials.Converters;

public static class SharedConverters
{
    /// <summary>A file path or avares URI to its bitmap; null when there is none.</summary>
    public static readonly IValueConverter PathToBitmapConverter = new FuncValueConverter<string?, Bitmap?>(path =>
    {
        try
        {
            if (string.IsNullOrEmpty(path)) return null;
            if (path.StartsWith("avares://"))
                return AssetLoader.Exists(new Uri(path)) ? new Bitmap(AssetLoader.Open(new Uri(path))) : null;
            return File.Exists(path) ? new Bitmap(path) : null;
        }
        catch (Exception)
        {
            return null;
        }
    });

    /// <summary>True when the value equals the converter parameter.</summary>
    public static readonly IValueConverter ComparisonConverter =
        new FuncValueConverter<object?, object?, bool>((value, parameter) => Equals(value, parameter));

    /// <summary>The value plus the number given as parameter.</summary>
    public static readonly IValueConverter AddConverter = new FuncValueConverter<double, object?, double>((value, parameter) =>
        value + Convert.ToDouble(parameter, CultureInfo.InvariantCulture));

    public static readonly IValueConverter EnumToStringConverter = new FuncValueConverter<Enum?, string?>(value => value?.ToString());
}
