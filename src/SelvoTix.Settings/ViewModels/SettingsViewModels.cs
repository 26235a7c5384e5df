/*
 * Builds the tree of the settings window: pages hold groups, and each group turns its settings
 * into the matching per-kind view models once, when the group is made.
 */
using System.Collections.ObjectModel;
using Avalonia.Media;
using SelvoTix.Essentials.Models.Settings;
using SelvoTix.Settings.ViewModels.SettingTypes;

namespace SelvoTix.Settings.ViewModels;

/// <summary>A group of settings, shown with its header or, where <see cref="ShowTitle"/> is false, on its own.</summary>
public class SettingsCollectionViewModel(string header, IEnumerable<SettingBase> settings)
{
    public string Header { get; } = header;

    public IImage? Icon { get; init; }

    public bool ShowTitle { get; init; } = true;

    /// <summary>
    /// Arms are tried in order and the first matching type wins, so ComboBoxSearchSetting stays
    /// ahead of ComboBoxSetting for a setting that matches both. A setting of any other kind throws
    /// NotSupportedException with its type name, which stops the group from being built.
    /// </summary>
    public ObservableCollection<object> SettingModels { get; } = new(settings.Select(s => (object)(s switch
    {
        CheckBoxSetting c => new CheckBoxSettingViewModel(c),
        ComboBoxSearchSetting c => new ComboBoxSearchSettingViewModel(c),
        ComboBoxSetting c => new ComboBoxSettingViewModel(c),
        SliderSetting c => new SliderSettingViewModel(c),
        ColorSetting c => new ColorPickerSettingViewModel(c),
        CustomSetting c => new CustomSettingViewModel(c),
        _ => throw new NotSupportedException(s.GetType().Name)
    })));
}

public class SettingsPageViewModel(string name, IEnumerable<SettingsCollectionViewModel> items)
{
    public string Name { get; } = name;

    public IImage? Icon { get; init; }

    public ObservableCollection<SettingsCollectionViewModel> Items { get; } = new(items);
}
