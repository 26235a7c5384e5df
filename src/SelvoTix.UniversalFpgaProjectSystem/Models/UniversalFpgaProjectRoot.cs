/*
 * Holds the project's JSON properties, read once on construction and written back by Save. On each
 * access it derives three things from them: the toolchain registered with FpgaService under the
 * stored name, the top module of the top entity file, and the project's .v and .sv files. Code
 * that edits Properties must call Save to keep the change.
 */
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using SelvoTix.Essentials.Models;
using SelvoTix.ProjectSystem.Models;
using SelvoTix.UniversalFpgaProjectSystem.Services;
using SelvoTix.UniversalFpgaProjectSystem.Toolchains;

namespace SelvoTix.UniversalFpgaProjectSystem.Models;

/// <summary>An FPGA project: a folder with a <c>.fpgaproj</c> JSON file holding the project's properties.</summary>
public class UniversalFpgaProjectRoot(string projectFilePath, FpgaService fpgaService) : ProjectRoot(projectFilePath)
{
    public JsonObject Properties { get; } =
        JsonNode.Parse(File.ReadAllText(projectFilePath)) as JsonObject ?? new JsonObject();

    public IFpgaToolchain? Toolchain => fpgaService.Toolchains.FirstOrDefault(t => t.Name == (string?)Properties["Toolchain"]);

    /// <summary>The Verilog file, relative to the project folder, whose first module is the design's top.</summary>
    public string? TopEntity => (string?)Properties["TopEntity"];

    /// <summary>
    /// The file text goes through FpgaNode.WithoutComments, and the first line of the form `module
    /// name` wins, so `  module blink (clk);` gives "blink". A missing file or no match gives null.
    /// </summary>
    public string? TopModule => TopEntity is { } file && File.Exists(Path.Combine(FullPath, file))
        ? Regex.Match(FpgaNode.WithoutComments(File.ReadAllText(Path.Combine(FullPath, file))), @"(?m)^\s*module\s+(\w+)") is { Success: true } m ? m.Groups[1].Value : null
        : null;

    public IEnumerable<IProjectFile> VerilogFiles => this.Descendants().OfType<IProjectFile>().Where(f => f.Extension is ".v" or ".sv");

    public override ProjectFile CreateFile(string header, IProjectFolder folder) => new FpgaProjectFile(header, folder);

    public void Save()
    {
        File.WriteAllText(ProjectFilePath, Properties.ToJsonString(new() { WriteIndented = true }));
        OnPropertyChanged(nameof(Toolchain));
    }
}
