/*
 * Avalonia user control that loads its paired XAML markup when constructed.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace SelvoTix.Core.Views.Controls;

public class CustomNotificationView : UserControl
{
    public CustomNotificationView()
    {
        InitializeComponent(true);
    }

    /// <summary>
    /// With false, the method loads nothing.
    /// </summary>
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
            AvaloniaXamlLoader.Load(this);
    }
}
