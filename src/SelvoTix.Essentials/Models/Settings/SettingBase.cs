using Avalonia.Controls;
using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;

namespace SelvoTix.Essentials.Models.Settings;

/// <summary>A setting that a part registers through the settings service; its type picks the view that edits it.</summary>
public partial class SettingBase(string title, object defaultValue) : ObservableObject
{
    [ObservableProperty] private object _value = defaultValue;

    public string Title { get; } = title;

    public object DefaultValue { get; } = defaultValue;

    public string? HoverDescription { get; init; }

    public string? MarkdownDocumentation { get; init; }

    public IObservable<bool>? IsVisibleObservable { get; init; }

    public IObservable<bool>? IsEnabledObservable { get; init; }
}

public class CheckBoxSetting(string title, bool defaultValue) : SettingBase(title, defaultValue);

public class ComboBoxSetting(string title, object defaultValue, IEnumerable<object> options) : SettingBase(title, defaultValue)
{
    public IEnumerable<object> Options { get; } = options;
}

/// <summary>A choice among many options, narrowed by typing.</summary>
public class ComboBoxSearchSetting(string title, object defaultValue, IEnumerable<object> options)
    : ComboBoxSetting(title, defaultValue, options);

public class SliderSetting(string title, double defaultValue, double min, double max, double step) : SettingBase(title, defaultValue)
{
    public double Min { get; } = min;

    public double Max { get; } = max;

    public double Step { get; } = step;
}

public class ColorSetting(string title, Color defaultValue) : SettingBase(title, defaultValue);

/// <summary>A setting edited by a control of its own, made for each view that shows it and working on <see cref="SettingBase.Value"/>.</summary>
public class CustomSetting(string title, object defaultValue, Func<CustomSetting, Control> control) : SettingBase(title, defaultValue)
{
    public Control Control => control(this);
}
