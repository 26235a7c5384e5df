/*
 * Offers a project's toolchain and top entity as two combo box settings. The choices are the
 * registered toolchain names and the project's Verilog files relative to its folder. On save it
 * writes both values into the project's properties and saves the project file.
 */
using SelvoTix.Essentials.Models.Settings;
using SelvoTix.Essentials.ViewModels;
using SelvoTix.Settings.ViewModels;
using SelvoTix.UniversalFpgaProjectSystem.Models;
using SelvoTix.UniversalFpgaProjectSystem.Services;

namespace SelvoTix.UniversalFpgaProjectSystem.ViewModels;

public class UniversalFpgaProjectSettingsEditorViewModel : FlexibleWindowViewModelBase
{
    private readonly UniversalFpgaProjectRoot _project;
    private readonly ComboBoxSetting _toolchain;
    private readonly ComboBoxSetting _topEntity;

    public UniversalFpgaProjectSettingsEditorViewModel(UniversalFpgaProjectRoot project, FpgaService fpgaService)
    {
        _project = project;
        _toolchain = new ComboBoxSetting("Toolchain", project.Toolchain?.Name ?? "", fpgaService.Toolchains.Select(t => t.Name));
        _topEntity = new ComboBoxSetting("Top Entity", project.TopEntity ?? "",
            project.VerilogFiles.Select(f => Path.GetRelativePath(project.FullPath, f.FullPath)));
        SettingsCollection = new SettingsCollectionViewModel("Project", [_toolchain, _topEntity]) { ShowTitle = false };
    }

    public string Title => $"Project Settings - {_project.Header}";

    public SettingsCollectionViewModel SettingsCollection { get; }

    public Task SaveAndCloseAsync(object? window)
    {
        // An empty choice is stored as "", which matches no toolchain registered in the module, so
        // Toolchain becomes null and compiling reports the toolchain as missing.
        _project.Properties["Toolchain"] = (string)_toolchain.Value;
        _project.Properties["TopEntity"] = (string)_topEntity.Value;
        _project.Save();
        Close(window);
        return Task.CompletedTask;
    }
}
