namespace SelvoTix.Essentials.PackageManager;

/// <summary>What a package holds, and so where it is installed.</summary>
public enum PackageType
{
    Library,
    Board,
    ExtensionBoard
}
