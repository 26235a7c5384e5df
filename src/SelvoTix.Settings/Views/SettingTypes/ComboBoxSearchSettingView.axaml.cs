/*
 * Avalonia user control whose constructor only builds its layout from the paired AXAML markup.
 */
using Avalonia.Controls;

namespace SelvoTix.Settings.Views.SettingTypes;

public partial class ComboBoxSearchSettingView : UserControl
{
    public ComboBoxSearchSettingView()
    {
        InitializeComponent();
    }
}
