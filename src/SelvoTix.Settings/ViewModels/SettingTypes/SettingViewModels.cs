/*
 * Wraps each kind of setting in a view model that a view can be chosen for by type, each holding
 * the setting it edits. Only the slider adds logic: it shows the value as invariant-culture text
 * and turns any change of the setting into a change notice for that text.
 */
using System.Globalization;
using Avalonia.Data;
using SelvoTix.Essentials.Models.Settings;

namespace SelvoTix.Settings.ViewModels.SettingTypes;

public class SettingViewModel<T>(T setting) where T : SettingBase
{
    public T Setting { get; } = setting;
}

public class CheckBoxSettingViewModel(CheckBoxSetting setting) : SettingViewModel<CheckBoxSetting>(setting);

public class ComboBoxSettingViewModel(ComboBoxSetting setting) : SettingViewModel<ComboBoxSetting>(setting);

public class ComboBoxSearchSettingViewModel(ComboBoxSearchSetting setting) : SettingViewModel<ComboBoxSearchSetting>(setting);

public class ColorPickerSettingViewModel(ColorSetting setting) : SettingViewModel<ColorSetting>(setting);

public class CustomSettingViewModel(CustomSetting setting) : SettingViewModel<CustomSetting>(setting);

/// <summary>The slider and its text box edit the same value; a text that is no number in the range is refused.</summary>
public class SliderSettingViewModel : SettingViewModel<SliderSetting>, System.ComponentModel.INotifyPropertyChanged
{
    /// <summary>
    /// Any property change of the setting, not only Value, raises a notice for ValueText, so the
    /// text box follows slider moves and reverts.
    /// </summary>
    public SliderSettingViewModel(SliderSetting setting) : base(setting) =>
        setting.PropertyChanged += (_, _) => PropertyChanged?.Invoke(this, new(nameof(ValueText)));

    public event System.ComponentModel.PropertyChangedEventHandler? PropertyChanged;

    public string ValueText
    {
        get => Convert.ToDouble(Setting.Value).ToString(CultureInfo.InvariantCulture);
        set
        {
            // Bounds are inclusive: with Min 0 and Max 10, "10" is taken, while "10.5" or "abc"
            // throws DataValidationException before the assignment. The binding shows that as an
            // error, and the setting keeps its value.
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var number) ||
                number < Setting.Min || number > Setting.Max)
                throw new DataValidationException($"Enter a number from {Setting.Min} to {Setting.Max}.");
            Setting.Value = number;
        }
    }
}
