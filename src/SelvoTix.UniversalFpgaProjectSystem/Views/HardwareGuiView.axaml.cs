/*
 * Code-behind for an Avalonia user control; its layout and behaviour come from the paired markup.
 */
using System.Collections.Immutable;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.LogicalTree;
using Avalonia.Media;
using SelvoTix.UniversalFpgaProjectSystem.ViewModels;


namespace SelvoTix.UniversalFpgaProjectSystem.Views;

public partial class HardwareGuiView : UserControl
{
    public HardwareGuiView()
    {
        // Loads the markup-defined visual tree; constructing without this leaves the control
        // empty.
        InitializeComponent();
    }
}
