/*
 * Avalonia user control whose layout comes from its paired XAML.
 */
using Avalonia.Controls;

namespace SelvoTix.UniversalFpgaProjectSystem.Views.FpgaGuiElements;

public partial class FpgaGuiElementCruviLsView : UserControl
{
    public FpgaGuiElementCruviLsView()
    {
        // Loads the XAML-defined content into this control.
        InitializeComponent();
    }
}
