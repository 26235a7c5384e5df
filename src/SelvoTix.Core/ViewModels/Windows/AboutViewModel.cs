using System.Reflection;
using System.Runtime.InteropServices;
using SelvoTix.Essentials.Services;

namespace SelvoTix.Core.ViewModels.Windows;

/// <summary>What the running program and runtime say about themselves.</summary>
public class AboutViewModel(IPaths paths)
{
    private static readonly Assembly Program = typeof(AboutViewModel).Assembly;

    public string IconPath => paths.AppIconPath;

    public string Title => Program.GetCustomAttribute<AssemblyProductAttribute>()?.Product ?? Program.GetName().Name!;

    /// <summary>
    /// If both version sources are missing, the text is just "Version: ".
    /// </summary>
    public string VersionInfo =>
        $"Version: {Program.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? Program.GetName().Version?.ToString()}";

    public string PlatformInfo => $"Platform: {RuntimeInformation.OSDescription} ({RuntimeInformation.OSArchitecture})";

    public string RuntimeInfo => $"Runtime: {RuntimeInformation.FrameworkDescription}";

    public string LicenseText => Program.GetCustomAttribute<AssemblyCopyrightAttribute>()?.Copyright ?? "";
}
