/*
 * A window that runs the view model's current selection whenever a pointer is released inside a
 * list item, and that, once attached to its host, moves the host vertically relative to its owner
 * window.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.Markup.Xaml;
using SelvoTix.ApplicationCommands.ViewModels;
using FlexibleWindow = SelvoTix.Essentials.Controls.FlexibleWindow;

namespace SelvoTix.ApplicationCommands.Views;

public partial class CommandManagerView : FlexibleWindow
{
    public CommandManagerView()
    {
        InitializeComponent();
        
        // The final true makes this handler run even when a list item has already marked the
        // release as handled.
        AddHandler(PointerReleasedEvent, (sender, args) =>
        {
            // Releases outside any list item are ignored, and a DataContext that is not a
            // CommandManagerViewModel skips execution.
            if (args.Source is ILogical visual && visual.FindLogicalAncestorOfType<ListBoxItem>() != null)
            {
                (DataContext as CommandManagerViewModel)?.ExecuteSelection(this);
            }
        }, RoutingStrategies.Bubble, true);
    }

    protected override void AttachedToHost()
    {
        base.AttachedToHost();
        
        if (Host?.Owner is Window window)
        {
            // X stays unchanged, and the host's top edge is placed 150 pixels below the owner's
            // top edge.
            Host.Position = new PixelPoint(Host.Position.X, window.Position.Y + 150);
        }
    }
}
