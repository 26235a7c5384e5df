/*
 * Avalonia user control whose constructor loads its layout from the paired XAML markup.
 */
using Avalonia.Controls;

namespace SelvoTix.UniversalFpgaProjectSystem.Views.FpgaGuiElements;

public partial class FpgaGuiElementTextView : UserControl
{
    public FpgaGuiElementTextView()
    {
        InitializeComponent();
    }
}
