namespace SelvoTix.Core.ModuleLogic;

/// <summary>
/// Manifest data; Dependencies may be null when none are listed.
/// </summary>
public class PackageManifest
{        
    /// <summary>
    /// Dependencies that this package has.
    /// </summary>
    public PackageDependency[]? Dependencies { get; init; }
}
