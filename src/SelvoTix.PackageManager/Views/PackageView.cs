/*
 * Builds the package details view in code: a scroll viewer over a stack of wrapping text blocks
 * bound by path to the data context, showing name, description and readme, then the licence in
 * smaller type after a separator.
 */
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Layout;
using Avalonia.Media;

namespace SelvoTix.PackageManager.Views;

/// <summary>The details of the selected package: its name, readme and licence.</summary>
public class PackageView : UserControl
{
    public PackageView()
    {
        // Local helper that makes a wrapping text block whose Text is bound to the given path on
        // the data context.
        TextBlock Text(string path, double size = 13, FontWeight weight = FontWeight.Normal) =>
            new() { [!TextBlock.TextProperty] = new Binding(path), FontSize = size, FontWeight = weight, TextWrapping = TextWrapping.Wrap };
        Content = new ScrollViewer
        {
            Content = new StackPanel
            {
                Spacing = 10,
                Children =
                {
                    Text("PackageModel.Package.Name", 18, FontWeight.Bold), Text("PackageModel.Package.Description"),
                    Text("ReadmeText"), new Separator { HorizontalAlignment = HorizontalAlignment.Stretch }, Text("LicenseText", 11)
                }
            }
        };
    }
}
