/*
 * Keeps every registered setting by key and mirrors its value to and from a JSON object that is
 * read from the settings file once, at construction. RegisterSetting files a setting under its
 * page and group, then loads its saved value at once, so the setting starts with the stored value.
 * Save writes all current values into that object and rewrites the whole file. Revert reads the
 * values back from the object, and Reset puts in the defaults without touching the file. Colors
 * are stored as strings. Other values go through System.Text.Json, using the runtime type of the
 * default.
 */
using System.Reactive.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Avalonia.Media;
using DynamicData.Binding;
using SelvoTix.Essentials.Models.Settings;
using SelvoTix.Essentials.Services;

namespace SelvoTix.Settings.Services;

/// <summary>Keeps the registered settings and their saved values in <c>settings.json</c>.</summary>
public class SettingsService : ISettingsService
{
    private readonly IPaths _paths;
    private readonly JsonObject _saved;
    private readonly Dictionary<string, SettingBase> _settings = new();

    public SettingsService(IPaths paths)
    {
        _paths = paths;
        // A missing file, or one whose root is not a JSON object, starts with an empty object.
        // Keys in the file that no setting registers stay in the object and are written back by
        // Save.
        _saved = File.Exists(paths.SettingsFilePath)
            ? JsonNode.Parse(File.ReadAllText(paths.SettingsFilePath)) as JsonObject ?? new JsonObject()
            : new JsonObject();
    }

    /// <summary>Pages with their groups of settings, in the order of registration.</summary>
    public List<(string Page, List<(string Group, List<SettingBase> Settings)> Groups)> Pages { get; } = [];

    public void RegisterSetting(string page, string group, string key, SettingBase setting)
    {
        _settings[key] = setting;
        // A default tuple has a null list, so a page not seen yet gives null here and is added
        // with a fresh list. The same holds for groups two lines below.
        var groups = Pages.FirstOrDefault(p => p.Page == page).Groups;
        if (groups == null) Pages.Add((page, groups = []));
        var settings = groups.FirstOrDefault(g => g.Group == group).Settings;
        if (settings == null) groups.Add((group, settings = []));
        settings.Add(setting);
        Revert(key, setting);
    }

    public T GetSettingValue<T>(string key) => (T)_settings[key].Value;

    public IObservable<T> GetSettingObservable<T>(string key) =>
        _settings[key].WhenValueChanged(s => s.Value).Select(v => (T)v!);

    public void Save()
    {
        foreach (var (key, setting) in _settings)
            _saved[key] = setting.Value is Color color ? color.ToString() : JsonSerializer.SerializeToNode(setting.Value);
        File.WriteAllText(_paths.SettingsFilePath, _saved.ToJsonString(new JsonSerializerOptions { WriteIndented = true }));
    }

    /// <summary>Drops the changes made since the last save.</summary>
    public void Revert()
    {
        foreach (var (key, setting) in _settings) Revert(key, setting);
    }

    public void Reset()
    {
        foreach (var setting in _settings.Values) setting.Value = setting.DefaultValue;
    }

    private void Revert(string key, SettingBase setting)
    {
        var type = setting.DefaultValue.GetType();
        // A key absent from the saved object gives the default. A Color is parsed from the string
        // that Save wrote, and any other value is read as the default's runtime type.
        setting.Value = _saved[key] is not { } node ? setting.DefaultValue
            : type == typeof(Color) ? Color.Parse(node.GetValue<string>())
            : node.Deserialize(type)!;
    }
}
