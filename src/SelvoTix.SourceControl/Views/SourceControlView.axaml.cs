/*
 * Builds the change list's row template in code: once the XAML is loaded, each generated row gets
 * its own visual tree whose bindings resolve against that row's data context. A row shows an icon,
 * a one-character status letter colored by state, and the file path.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Templates;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.Media;
using Avalonia.VisualTree;
using SelvoTix.Essentials.Converters;
using SelvoTix.SourceControl.Converters;
using SelvoTix.SourceControl.ViewModels;

namespace SelvoTix.SourceControl.Views;

public partial class SourceControlView : UserControl
{
    public SourceControlView()
    {
        InitializeComponent();
        // Both template parameters are ignored, since the bindings read from each row's
        // DataContext. ChangesList only exists after InitializeComponent, so this line has to come
        // after it.
        ChangesList.ItemTemplate = new FuncDataTemplate<object>((_, _) => BuildChangeItem());
    }

    private static Control BuildChangeItem()
    {
        var root = new DockPanel
        {
            Margin = new Thickness(14, 0, 4, 0)
        };

        var iconGrid = new Grid
        {
            Margin = new Thickness(2, 0, 5, 0),
            VerticalAlignment = VerticalAlignment.Center
        };
        var icon = new Image
        {
            Margin = new Thickness(1, 0, 0, 0),
            Height = 16,
            Width = 16,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center
        };
        icon.Bind(Image.SourceProperty, new Binding("IconModel.Icon"));
        iconGrid.Children.Add(icon);
        root.Children.Add(iconGrid);

        // A fixed width of 11 keeps the status letters lined up in one column across rows.
        var statusGrid = new Grid
        {
            Width = 11
        };
        DockPanel.SetDock(statusGrid, Dock.Right);
        var statusText = new TextBlock
        {
            HorizontalAlignment = HorizontalAlignment.Center,
            FontWeight = FontWeight.Bold
        };
        // All three bindings read the same State value: the tooltip shows it as a name, the text
        // as one character, and the color as a brush.
        statusText.Bind(ToolTip.TipProperty, new Binding("Status.State")
        {
            Converter = SharedConverters.EnumToStringConverter
        });
        statusText.Bind(TextBlock.TextProperty, new Binding("Status.State")
        {
            Converter = SourceControlConverters.ChangeStatusCharConverter
        });
        statusText.Bind(TextBlock.ForegroundProperty, new Binding("Status.State")
        {
            Converter = SourceControlConverters.ChangeStatusBrushConverter
        });
        statusGrid.Children.Add(statusText);
        root.Children.Add(statusGrid);

        var pathText = new TextBlock();
        pathText.Bind(TextBlock.TextProperty, new Binding("Status.FilePath"));
        pathText.Bind(ToolTip.TipProperty, new Binding("Status.FilePath"));
        // Because the path is added last, it fills the width left between the icon and the
        // right-docked status column.
        root.Children.Add(pathText);

        return root;
    }
}
