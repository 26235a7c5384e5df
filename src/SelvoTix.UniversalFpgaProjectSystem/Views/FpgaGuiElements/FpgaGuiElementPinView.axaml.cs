/*
 * Avalonia user control whose constructor only loads its paired markup; it adds no logic of its
 * own.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.Media;
using SelvoTix.UniversalFpgaProjectSystem.ViewModels;
using SelvoTix.UniversalFpgaProjectSystem.ViewModels.FpgaGuiElements;

namespace SelvoTix.UniversalFpgaProjectSystem.Views.FpgaGuiElements;

public partial class FpgaGuiElementPinView : UserControl
{
    public FpgaGuiElementPinView()
    {
        // Builds the control tree from the paired .axaml markup, so named children exist only
        // after this call.
        InitializeComponent();
    }
}
