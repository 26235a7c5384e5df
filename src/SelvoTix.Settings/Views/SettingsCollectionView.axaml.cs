/*
 * Avalonia user control whose layout is defined in its paired XAML markup.
 */
using Avalonia.Controls;

namespace SelvoTix.Settings.Views;

public partial class SettingsCollectionView : UserControl
{
    public SettingsCollectionView()
    {
        // Builds the child controls from that markup when the control is constructed.
        InitializeComponent();
    }
}
