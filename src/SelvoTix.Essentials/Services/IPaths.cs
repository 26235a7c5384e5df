namespace SelvoTix.Essentials.Services;

/// <summary>Where the app keeps its data.</summary>
public interface IPaths
{
    string AppDataDirectory { get; }

    string AppIconPath { get; }

    string SettingsFilePath { get; }

    string LibrariesDirectory { get; }

    /// <summary>Boards and extension boards, one folder each.</summary>
    string HardwareDirectory { get; }

    /// <summary>Records of the installed packages.</summary>
    string PackagesDirectory { get; }

    string ProjectsDirectory { get; }
}
