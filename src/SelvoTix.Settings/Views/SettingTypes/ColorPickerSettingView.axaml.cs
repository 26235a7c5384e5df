/*
 * Avalonia control whose constructor loads its paired XAML markup.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace SelvoTix.Settings.Views.SettingTypes;

public class ColorPickerSettingView : UserControl
{
    public ColorPickerSettingView()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Passing false skips loading the XAML markup.
    /// </summary>
    public void InitializeComponent(bool loadXaml = true)
    {
        if (loadXaml)
        {
            global::Avalonia.Markup.Xaml.AvaloniaXamlLoader.Load(this);
        }
    }
}
