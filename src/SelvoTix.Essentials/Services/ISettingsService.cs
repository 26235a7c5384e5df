using SelvoTix.Essentials.Models.Settings;

namespace SelvoTix.Essentials.Services;

public interface ISettingsService
{
    /// <summary>Adds a setting to a group of a page of the settings window; a saved value replaces its default.</summary>
    void RegisterSetting(string page, string group, string key, SettingBase setting);

    T GetSettingValue<T>(string key);

    /// <summary>The setting's value now and at each change.</summary>
    IObservable<T> GetSettingObservable<T>(string key);
}
