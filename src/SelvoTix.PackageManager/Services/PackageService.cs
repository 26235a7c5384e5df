using System.IO.Compression;
using System.Text.Json;
using System.Text.Json.Serialization;
using Avalonia.Controls.Notifications;
using SelvoTix.Core.ModuleLogic;
using SelvoTix.Essentials.PackageManager;
using SelvoTix.Essentials.Services;

namespace SelvoTix.PackageManager.Services;

/// <summary>
/// Reads the package index of each source and installs packages: libraries into the app data <c>Libraries</c>
/// folder, boards and extension boards into <c>Hardware</c>, each into a folder named by its id.
/// </summary>
public class PackageService(IPaths paths, ISettingsService settings, IWindowService windowService)
{
    public const string SourcesKey = "PackageManager.Sources";

    private static readonly JsonSerializerOptions Json = new()
        { PropertyNameCaseInsensitive = true, Converters = { new JsonStringEnumConverter() } };

    /// <summary>
    /// One client serves all sources. A request that takes over 20 seconds fails with
    /// TaskCanceledException, which the loop below reports.
    /// </summary>
    private static readonly HttpClient Http = new() { Timeout = TimeSpan.FromSeconds(20) };

    /// <summary>The packages of all sources; a source that cannot be read is reported and skipped.</summary>
    public async Task<List<Package>> LoadPackagesAsync()
    {
        var packages = new List<Package>();
        foreach (var source in settings.GetSettingValue<List<string>>(SourcesKey))
        {
            try
            {
                // Each package keeps its index address, and its other addresses resolve against
                // it. A bad address, a failed request or bad JSON only skips this source.
                var index = new Uri(source);
                var listed = JsonSerializer.Deserialize<List<Package>>(await Http.GetStringAsync(index), Json)!;
                listed.ForEach(p => p.Source = index);
                packages.AddRange(listed);
            }
            catch (Exception e) when (e is HttpRequestException or TaskCanceledException or JsonException or UriFormatException)
            {
                windowService.ShowNotification("Package source", $"{source} cannot be read: {e.Message}", NotificationType.Error);
            }
        }
        return packages;
    }

    /// <summary>
    /// A relative address replaces the last segment of the index address; an absolute one is used
    /// as it is. Source must be set, so only packages from LoadPackagesAsync work here.
    /// </summary>
    public static Uri Address(Package package, string address) => new(package.Source!, address);

    public static Task<string> ReadTextAsync(Package package, string address) => Http.GetStringAsync(Address(package, address));

    public static Task<Stream> OpenAsync(Package package, string address) => Http.GetStreamAsync(Address(package, address));

    /// <summary>
    /// Null when there is no record for the id, which means the package is not installed.
    /// </summary>
    public InstalledPackage? Installed(string id) =>
        File.Exists(Record(id)) ? JsonSerializer.Deserialize<InstalledPackage>(File.ReadAllText(Record(id)), Json) : null;

    /// <summary>Why a version cannot be installed: a part of this program that it names lies outside the range it accepts.</summary>
    public static string? DisableReason(PackageVersion version)
    {
        foreach (var dependency in version.Manifest?.Deserialize<PackageManifest>(Json)?.Dependencies ?? [])
        {
            var part = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == dependency.Name)?.GetName().Version is { } v
                ? new Version(v.Major, v.Minor, v.Build) : null;
            if (part == null || (dependency.MinVersion != null && part < Version.Parse(dependency.MinVersion)) ||
                (dependency.MaxVersion != null && part > Version.Parse(dependency.MaxVersion)))
                return $"Needs {dependency.Name} {dependency.MinVersion ?? "any"} to {dependency.MaxVersion ?? "any"}, this is {part?.ToString(3) ?? "missing"}.";
        }
        // Null means installable; this includes versions without a manifest or dependencies.
        return null;
    }

    public async Task InstallAsync(Package package, PackageVersion version)
    {
        var target = Folder(package);
        await using var archive = new MemoryStream();
        // The archive is downloaded fully before anything is removed, so a failed download leaves
        // the installed version in place.
        await (await OpenAsync(package, version.Download)).CopyToAsync(archive);
        // The old folder is removed first, because ExtractToDirectory throws when a file already
        // exists.
        Remove(package);
        ZipFile.ExtractToDirectory(archive, target);
        // The record is written last, so it exists only after extraction has succeeded.
        File.WriteAllText(Record(package.Id), JsonSerializer.Serialize(new InstalledPackage(package.Id, version.Version, package.Type), Json));
    }

    public void Remove(Package package)
    {
        if (Directory.Exists(Folder(package))) Directory.Delete(Folder(package), true);
        // File.Delete does not throw when no record exists.
        File.Delete(Record(package.Id));
    }

    /// <summary>
    /// Libraries go under LibrariesDirectory and every other type under HardwareDirectory, each in
    /// a folder named by its id.
    /// </summary>
    private string Folder(Package package) =>
        Path.Combine(package.Type == PackageType.Library ? paths.LibrariesDirectory : paths.HardwareDirectory, package.Id);

    private string Record(string id) => Path.Combine(paths.PackagesDirectory, id + ".json");
}
