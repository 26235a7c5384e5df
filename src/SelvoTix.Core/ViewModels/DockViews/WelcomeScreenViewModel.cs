/*
 * The dock's first document. It shows the about data's icon, version and platform next to a short
 * getting-started note, with "WelcomeScreen" as its id and the product name as its title.
 */
using SelvoTix.Core.ViewModels.Windows;
using SelvoTix.Essentials.ViewModels;

namespace SelvoTix.Core.ViewModels.DockViews;

public class WelcomeScreenViewModel(AboutViewModel about) : ExtendedDocument("WelcomeScreen", about.Title)
{
    public string Icon => about.IconPath;

    public string VersionInfo => about.VersionInfo;

    public string PlatformInfo => about.PlatformInfo;

    public string Info => "Create or open a project from the File menu. Its files show in the Project Explorer, " +
                          "where a double-click opens them here.";
}
