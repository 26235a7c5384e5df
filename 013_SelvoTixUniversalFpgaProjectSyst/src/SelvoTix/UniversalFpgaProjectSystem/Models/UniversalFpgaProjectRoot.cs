using System.Text.Json.Nodes;
using SelvoTix.Essentials.Models;
using SelvoTix.ProjectSystem.Models;

namespace SelvoTix.UniversalFpgaProjectSystem.Models;

/// <summary>An FPGA project: a folder with a <c>.fpgaproj</c> JSON file holding the project's properties.</summary>
public class UniversalFpgaProjectRoot(string projectFilePath) : ProjectRoot(projectFilePath)
{
    public JsonObject Properties { get; } =
        JsonNode.Parse(File.ReadAllText(projectFilePath)) as JsonObject ?? new JsonObject();

    public override ProjectFile CreateFile(string header, IProjectFolder folder) => new FpgaProjectFile(header, folder);

    public void Save() => File.WriteAllText(ProjectFilePath, Properties.ToJsonString(new() { WriteIndented = true }));
}
