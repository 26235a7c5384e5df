/*
 * Tests compiling FPGA projects with Yosys and editing their settings. Project writes a fresh
 * folder holding a Verilog source under src and a p.fpgaproj naming the toolchain and top entity,
 * then starts the application and opens the project. Other test classes reuse Project and
 * RunContextMenu through static imports. The tests cover saving settings, a compile that shows a
 * terminable process, terminating a compile, error rows from a broken design, and refusal when the
 * toolchain, top entity or executable is missing.
 */
using Avalonia.Controls;
using Prism.Ioc;
using SelvoTix.Core.Views.Windows;
using SelvoTix.Essentials.Enums;
using SelvoTix.Essentials.Models;
using SelvoTix.Essentials.Services;
using SelvoTix.ProjectExplorer.Services;
using SelvoTix.ProjectExplorer.ViewModels;
using SelvoTix.Settings.ViewModels.SettingTypes;
using SelvoTix.UniversalFpgaProjectSystem.Models;
using SelvoTix.UniversalFpgaProjectSystem.Services;
using SelvoTix.UniversalFpgaProjectSystem.Toolchains;
using SelvoTix.UniversalFpgaProjectSystem.ViewModels;
using static SelvoTix.Tests.TestApp;

namespace SelvoTix.Tests;

public class FpgaCompileTests
{
    /// <summary>
    /// A small valid design: module top with clk, a two-bit btn input and a three-bit led output.
    /// </summary>
    public const string Good = "module top(input clk, input [1:0] btn, output reg [2:0] led);\n  always @(posedge clk) led <= {1'b0, btn};\nendmodule\n";

    /// <summary>An FPGA project with src/top.v (or the file named), set to Yosys and that top entity unless told otherwise.</summary>
    public static async Task<(IContainerProvider C, MainView Main, UniversalFpgaProjectRoot Project)> Project(string verilog = Good, bool configure = true,
        string file = "top.v")
    {
        var folder = NewFolder();
        Directory.CreateDirectory(Path.Combine(folder, "src"));
        File.WriteAllText(Path.Combine(folder, "src", file), verilog);
        // In the $$ raw string only double braces interpolate, so the single braces stay literal
        // JSON. With configure false an empty object is written, leaving the toolchain and top
        // entity unset.
        File.WriteAllText(Path.Combine(folder, "p.fpgaproj"), configure ? $$"""{ "Toolchain": "Yosys", "TopEntity": "src/{{file}}" }""" : "{}");
        var (c, main, _) = Start();
        // The cast requires OpenProjectAsync to have returned a UniversalFpgaProjectRoot.
        var project = (UniversalFpgaProjectRoot)(await c.Resolve<ProjectExplorerService>().OpenProjectAsync(Path.Combine(folder, "p.fpgaproj")))!;
        return (c, main, project);
    }

    /// <summary>
    /// Makes the project the explorer's only selection, builds the context menu for it and runs the
    /// item with the given header. Single throws if that item is absent or duplicated.
    /// </summary>
    public static void RunContextMenu(IContainerProvider c, MainView main, UniversalFpgaProjectRoot project, string item)
    {
        var explorer = c.Resolve<ProjectExplorerViewModel>();
        explorer.SelectedItems.Clear();
        explorer.SelectedItems.Add(project);
        explorer.ConstructContextMenu(TopLevel.GetTopLevel(main)!);
        explorer.TreeViewContextMenu.Single(m => m.Header == item).Command!.Execute(null);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task ProjectSettingsAreSavedIntoTheProjectFileAndShownAgain()
    {
        var (c, main, project) = await Project(configure: false);

        RunContextMenu(c, main, project, "Project Settings");
        var vm = (UniversalFpgaProjectSettingsEditorViewModel)main.VirtualDialogModels.Last().Dialog.DataContext!;
        Assert.Equal("Project Settings - p", vm.Title);
        var settings = vm.SettingsCollection.SettingModels.Cast<ComboBoxSettingViewModel>().Select(s => s.Setting).ToList();
        // With nothing configured, the first setting offers only Yosys and the second offers only
        // the one source, src/top.v.
        Assert.Equal(["Yosys"], settings[0].Options);
        Assert.Equal(["src/top.v"], settings[1].Options);
        settings[0].Value = "Yosys";
        settings[1].Value = "src/top.v";
        // Saving writes TopEntity into the project file, and the project then reports Yosys as its
        // toolchain and "top" as its top module.
        await vm.SaveAndCloseAsync(main.VirtualDialogModels.Last().Dialog);

        Assert.Contains("\"TopEntity\": \"src/top.v\"", File.ReadAllText(project.ProjectFilePath));
        Assert.Equal(("Yosys", "top"), (project.Toolchain?.Name, project.TopModule));
        // A fresh editor on the same project shows the saved top entity again.
        var again = new UniversalFpgaProjectSettingsEditorViewModel(project, c.Resolve<FpgaService>());
        Assert.Equal("src/top.v", again.SettingsCollection.SettingModels.Cast<ComboBoxSettingViewModel>().Last().Setting.Value);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task GoodDesignCompilesWhileTheStatusBarShowsATerminableProcess()
    {
        // A leading comment line is added before the design, and the compile must still succeed.
        var (c, _, project) = await Project("// This module blinks the LEDs\n" + Good);
        var state = c.Resolve<IApplicationStateService>();

        var compile = c.Resolve<FpgaService>().CompileAsync(project);
        // These checks run before the await, while the compile is still in progress: the state is
        // Loading and offers a Terminate action.
        Assert.Equal(AppState.Loading, state.ActiveProcess.State);
        Assert.NotNull(state.ActiveProcess.Terminate);

        Assert.True(await compile);
        // The compile writes its output to build/top.json in the project folder.
        Assert.True(File.Exists(Path.Combine(project.FullPath, "build", "top.json")));
        Assert.Equal(AppState.Idle, state.ActiveProcess.State);
        Assert.DoesNotContain(c.Resolve<IErrorService>().Errors, e => e.Type == ErrorType.Error);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task TerminatingTheProcessEndsTheCompile()
    {
        var (c, _, project) = await Project();
        // Yosys ends this design within milliseconds, so a stand-in that runs for a minute is terminated instead.
        var slow = Path.Combine(NewFolder(), "slow-yosys");
        File.WriteAllText(slow, "#!/bin/sh\nsleep 60\n");
        // The script needs the execute bit to be started as the executable, set here with Unix
        // file modes.
        File.SetUnixFileMode(slow, UnixFileMode.UserRead | UnixFileMode.UserExecute);
        c.Resolve<YosysToolchain>().Executable = slow;

        var compile = c.Resolve<FpgaService>().CompileAsync(project);
        // Terminate is called right after the compile starts, so the compile ends early and
        // reports false.
        c.Resolve<IApplicationStateService>().ActiveProcess.Terminate!();

        Assert.False(await compile);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task BrokenDesignPutsItsErrorLineIntoTheErrorListBesideOtherProjectsRows()
    {
        var (c, main, project) = await Project("module top(input a, output b);\n  assign b = ~a\nendmodule\n", file: "my top.v");
        var other = await c.Resolve<ProjectExplorerService>().CreateProjectAsync(Path.Combine(NewFolder(), "q.fpgaproj"));
        var otherRow = new ErrorListItem("other", ErrorType.Error, "Yosys", other, null, 1);
        // Another project's Yosys row is published first. It must survive this project's compile,
        // so Yosys rows are replaced per project.
        c.Resolve<IErrorService>().RefreshErrors([otherRow], "Yosys");

        RunContextMenu(c, main, project, "Compile");
        var errors = c.Resolve<IErrorService>().Errors;
        // The menu starts the compile without waiting for it, so the test polls until the new row
        // joins the other one.
        await Until(() => errors.Count > 1);

        var error = Assert.Single(errors, e => e.Root == project);
        Assert.Equal(("Yosys", ErrorType.Error, 3, "my top.v"), (error.Source, error.Type, error.StartLine, error.File?.Header));
        Assert.Contains(otherRow, errors);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task MissingToolchainTopEntityOrYosysIsRefused()
    {
        var (c, _, project) = await Project(configure: false);
        var fpga = c.Resolve<FpgaService>();

        // The compile is tried first without a toolchain, then without a top entity, then with an
        // executable that cannot be found; each attempt returns false.
        Assert.False(await fpga.CompileAsync(project));
        project.Properties["Toolchain"] = "Yosys";
        Assert.False(await fpga.CompileAsync(project));
        project.Properties["TopEntity"] = "src/top.v";
        c.Resolve<YosysToolchain>().Executable = "yosys-not-installed";
        Assert.False(await fpga.CompileAsync(project));

        // None of the attempts produced build output, and the state was left Idle.
        Assert.False(File.Exists(Path.Combine(project.FullPath, "build", "top.json")));
        Assert.Equal(AppState.Idle, c.Resolve<IApplicationStateService>().ActiveProcess.State);
    }
}
