/*
 * Derives every data path from one root folder, by default "SelvoTix" in the user's application
 * data folder. It creates the libraries, hardware, packages and projects folders when constructed.
 * The settings file path is only derived, and the icon path is an Avalonia resource URI rather
 * than a file path.
 */
using SelvoTix.Essentials.Services;

namespace SelvoTix.Core.Services;

public class Paths : IPaths
{
    /// <param name="appDataDirectory">The data folder; by default <c>SelvoTix</c> in the user's application data.</param>
    public Paths(string? appDataDirectory = null)
    {
        // A given root is used as it is.
        AppDataDirectory = appDataDirectory ??
                           Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SelvoTix");
        // CreateDirectory also creates missing parents, including the root, and leaves existing
        // folders alone.
        foreach (var directory in new[] { LibrariesDirectory, HardwareDirectory, PackagesDirectory, ProjectsDirectory })
            Directory.CreateDirectory(directory);
    }

    public string AppDataDirectory { get; }

    public string AppIconPath => "avares://SelvoTix.Core/Assets/Images/Icons/AppIcon.png";

    public string SettingsFilePath => Path.Combine(AppDataDirectory, "settings.json");

    public string LibrariesDirectory => Path.Combine(AppDataDirectory, "Libraries");

    public string HardwareDirectory => Path.Combine(AppDataDirectory, "Hardware");

    public string PackagesDirectory => Path.Combine(AppDataDirectory, "Packages");

    public string ProjectsDirectory => Path.Combine(AppDataDirectory, "Projects");
}
