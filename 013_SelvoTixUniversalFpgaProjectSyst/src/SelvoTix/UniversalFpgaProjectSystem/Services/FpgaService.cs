using Avalonia.Controls.Notifications;
using SelvoTix.Essentials.Services;
using SelvoTix.UniversalFpgaProjectSystem.Models;
using SelvoTix.UniversalFpgaProjectSystem.Toolchains;

namespace SelvoTix.UniversalFpgaProjectSystem.Services;

/// <summary>The toolchains that FPGA projects compile with.</summary>
public class FpgaService(IWindowService windowService)
{
    public List<IFpgaToolchain> Toolchains { get; } = [];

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
