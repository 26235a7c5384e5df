/*
 * Declares the toolchain contract and a Yosys version of it, which runs yosys on the project's
 * Verilog files. It then turns the ERROR and Warning lines in the output into error list items for
 * the project and shows the outcome in a notification. TopModule must be non-null before the call,
 * which FpgaService.CompileAsync checks. The result is true only for exit code 0.
 */
using System.ComponentModel;
using System.Diagnostics;
using System.Text.RegularExpressions;
using Avalonia.Controls.Notifications;
using SelvoTix.Essentials.Enums;
using SelvoTix.Essentials.Models;
using SelvoTix.Essentials.Services;
using SelvoTix.UniversalFpgaProjectSystem.Models;

namespace SelvoTix.UniversalFpgaProjectSystem.Toolchains;

/// <summary>A program that turns a project's design into a result for its board.</summary>
public interface IFpgaToolchain
{
    string Name { get; }

    Task<bool> CompileAsync(UniversalFpgaProjectRoot project);
}

/// <summary>Synthesises the project's Verilog files with Yosys into <c>build/&lt;top&gt;.json</c>.</summary>
public partial class YosysToolchain(IApplicationStateService state, IErrorService errorService, IWindowService windowService,
    IDockService dockService) : IFpgaToolchain
{
    public string Name => "Yosys";

    public string Executable { get; set; } = "yosys";

    [GeneratedRegex(@"^(?:(?<file>.+?):(?<line>\d+): )?(?<type>ERROR|Warning): (?<text>.*)$")]
    private static partial Regex MessageRegex();

    public async Task<bool> CompileAsync(UniversalFpgaProjectRoot project)
    {
        var top = project.TopModule!;
        // Paths are relative to the project folder, which the process uses as its working
        // directory.
        var files = project.VerilogFiles.Select(f => $"\"{Path.GetRelativePath(project.FullPath, f.FullPath)}\"");
        // The script writes into build, so the folder is made first; CreateDirectory does nothing
        // if it already exists.
        Directory.CreateDirectory(Path.Combine(project.FullPath, "build"));
        var start = new ProcessStartInfo(Executable)
        {
            WorkingDirectory = project.FullPath, RedirectStandardOutput = true, RedirectStandardError = true,
            ArgumentList = { "-q", "-p", $"read_verilog {string.Join(' ', files)}; synth -top {top}; write_json build/{top}.json" }
        };
        Process process;
        try
        {
            // A missing executable makes Process.Start throw Win32Exception, which is handled
            // below.
            process = Process.Start(start)!;
        }
        catch (Win32Exception)
        {
            windowService.ShowNotification("Compile", $"Yosys ({Executable}) is not installed on this machine.", NotificationType.Error);
            return false;
        }
        var status = state.AddState($"Compiling {project.Header} with Yosys", AppState.Loading, () => process.Kill(true));
        // Both pipes are drained together so that neither fills and blocks Yosys; the lambda
        // passed with the status kills the whole process tree.
        var output = await Task.WhenAll(process.StandardOutput.ReadToEndAsync(), process.StandardError.ReadToEndAsync());
        await process.WaitForExitAsync();
        state.RemoveState(status);

        var items = string.Concat(output).Split('\n').Select(l => MessageRegex().Match(l.Trim())).Where(m => m.Success).Select(m =>
            new ErrorListItem(m.Groups["text"].Value, m.Groups["type"].Value == "ERROR" ? ErrorType.Error : ErrorType.Warning, Name, project,
                project.Descendants().OfType<IProjectFile>().FirstOrDefault(f => f.FullPath == Path.GetFullPath(m.Groups["file"].Value, project.FullPath)),
                m.Groups["line"].Success ? int.Parse(m.Groups["line"].Value) : 0)).ToList();
        // The list passed keeps this toolchain's items for other projects and replaces this
        // project's items. A path that matches no project file gives a null file, and a missing
        // line gives 0.
        errorService.RefreshErrors([..errorService.Errors.Where(e => e.Source == Name && e.Root != project), ..items], Name);
        var succeeded = process.ExitCode == 0;
        windowService.ShowNotification(succeeded ? "Compile succeeded" : "Compile failed",
            $"{project.Header}: {items.Count(i => i.Type == ErrorType.Error)} errors, {items.Count(i => i.Type == ErrorType.Warning)} warnings",
            succeeded ? NotificationType.Success : NotificationType.Error, "Show Error List", () => dockService.Show("ErrorList"));
        return succeeded;
    }
}
