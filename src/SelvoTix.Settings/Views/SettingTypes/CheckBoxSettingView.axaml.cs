/*
 * Avalonia user control whose code only loads its XAML-declared layout.
 */
using Avalonia.Controls;

namespace SelvoTix.Settings.Views.SettingTypes;

public partial class CheckBoxSettingView : UserControl
{
    public CheckBoxSettingView()
    {
        // Builds the control tree from the paired markup file.
        InitializeComponent();
    }
}
