/*
 * Avalonia user control whose constructor only loads its markup-defined layout.
 */
using Avalonia.Controls;

namespace SelvoTix.Settings.Views.SettingTypes;

public partial class ComboBoxSettingView : UserControl
{
    public ComboBoxSettingView()
    {
        InitializeComponent();
    }
}
