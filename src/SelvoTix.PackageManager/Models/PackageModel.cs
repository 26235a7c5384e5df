using SelvoTix.Essentials.PackageManager;
using SelvoTix.PackageManager.Services;

namespace SelvoTix.PackageManager.Models;

/// <summary>A package with its installed version and its newest version.</summary>
public class PackageModel(Package package, InstalledPackage? installedVersion)
{
    public Package Package { get; } = package;

    public InstalledPackage? InstalledVersion { get; } = installedVersion;

    public PackageVersion? Latest { get; } = package.Versions.MaxBy(v => Version.Parse(v.Version));

    /// <summary>Why the newest version cannot be installed, if it cannot.</summary>
    public string? DisableReason => Latest == null ? "No version to install." : PackageService.DisableReason(Latest);

    public bool UpdateAvailable => InstalledVersion != null && Latest != null && DisableReason == null &&
        Version.Parse(Latest.Version) > Version.Parse(InstalledVersion.Version);
}
