/*
 * Code-behind holding only a constructor that builds the control from its paired markup.
 */
using Avalonia.Controls;

namespace SelvoTix.Settings.Views.SettingTypes;

public partial class CustomSettingView : UserControl
{
    public CustomSettingView()
    {
        InitializeComponent();
    }
}
