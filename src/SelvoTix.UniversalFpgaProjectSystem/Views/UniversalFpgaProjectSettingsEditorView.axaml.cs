/*
 * Code-behind for a FlexibleWindow-based settings editor view, whose constructor only loads the
 * controls declared in the paired markup.
 */
#pragma warning disable CS0105
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using SelvoTix.Essentials.Controls;
using Avalonia;
using SelvoTix.Essentials.PackageManager;


#pragma warning restore CS0105

namespace SelvoTix.UniversalFpgaProjectSystem.Views;

public partial class UniversalFpgaProjectSettingsEditorView : FlexibleWindow
{
    public UniversalFpgaProjectSettingsEditorView()
    {
        // Loads the paired XAML markup, so named controls exist only after this call.
        InitializeComponent();
    }
}
