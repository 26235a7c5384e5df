using System.Collections.ObjectModel;
using Avalonia.Controls.Notifications;
using SelvoTix.Essentials.Services;
using SelvoTix.UniversalFpgaProjectSystem.Fpga;
using SelvoTix.UniversalFpgaProjectSystem.Models;
using SelvoTix.UniversalFpgaProjectSystem.Toolchains;

namespace SelvoTix.UniversalFpgaProjectSystem.Services;

/// <summary>The toolchains that FPGA projects compile with and the boards they run on.</summary>
public class FpgaService(IWindowService windowService, IPaths paths)
{
    private readonly List<IFpgaPackage> _registered = [];

    public List<IFpgaToolchain> Toolchains { get; } = [];

    /// <summary>The boards that parts register and those in the app data <c>Hardware</c> folder (a folder with <c>fpga.json</c>).</summary>
    public ObservableCollection<IFpgaPackage> FpgaPackages { get; } = [];

    /// <summary>The extension boards in the app data <c>Hardware</c> folder (a folder with <c>extension.json</c>).</summary>
    public List<ExtensionDefinition> Extensions { get; } = [];

    public void RegisterFpgaPackage(IFpgaPackage package)
    {
        _registered.Add(package);
        ReloadFpgaPackages();
    }

    public void ReloadFpgaPackages()
    {
        Extensions.Clear();
        Extensions.AddRange(Directory.GetFiles(paths.HardwareDirectory, "extension.json", SearchOption.AllDirectories).Select(ExtensionDefinition.Load));
        FpgaPackages.Clear();
        foreach (var package in _registered) FpgaPackages.Add(package);
        foreach (var file in Directory.GetFiles(paths.HardwareDirectory, "fpga.json", SearchOption.AllDirectories))
        {
            var board = new FpgaBase(null);
            board.LoadFromJson(file);
            FpgaPackages.Add(new FpgaPackage(board.Name, () =>
            {
                var fpga = new FpgaBase(null);
                fpga.LoadFromJson(file);
                return fpga;
            }));
        }
    }

    /// <summary>Compiles with the project's toolchain, or says which setting is missing.</summary>
    public async Task<bool> CompileAsync(UniversalFpgaProjectRoot project)
    {
        var missing = project.Toolchain == null ? "toolchain" : project.TopModule == null ? "top entity" : null;
        if (missing == null) return await project.Toolchain!.CompileAsync(project);
        windowService.ShowNotification("Compile", $"{project.Header} has no {missing}: choose one in its project settings.",
            NotificationType.Warning);
        return false;
    }
}
