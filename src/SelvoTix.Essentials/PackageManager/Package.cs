using System.Text.Json.Nodes;

namespace SelvoTix.Essentials.PackageManager;

/// <summary>A package as a source's index lists it; addresses may be relative to the index.</summary>
public record Package(string Id, string Name, PackageType Type, string Description, string? Icon, string? Readme, string? License,
    List<PackageVersion> Versions)
{
    /// <summary>The address of the index that listed the package.</summary>
    public Uri? Source { get; set; }
}

/// <summary>A version of a package: its archive and its manifest (the parts of this program it depends on).</summary>
public record PackageVersion(string Version, string Download, JsonObject? Manifest);

/// <summary>The record of an installed package, kept in the app data <c>Packages</c> folder.</summary>
public record InstalledPackage(string Id, string Version, PackageType Type);
