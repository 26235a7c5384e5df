using System.Text.Json;
using System.Text.Json.Nodes;
using Avalonia.Platform;

namespace SelvoTix.UniversalFpgaProjectSystem.Fpga;

/// <summary>An FPGA pin of a board, named as the toolchain knows it.</summary>
public record FpgaPin(string Name, string Description);

/// <summary>A connector of a board: its kind and, for each connector pin, the FPGA pin it reaches.</summary>
public record FpgaInterface(string Id, string Type, Dictionary<string, string> Pins);

/// <summary>A pin of an extension board and the connector pin it uses.</summary>
public record ExtensionPin(string Name, string Description, string ConnectorPin);

/// <summary>
/// An extension board: a folder of the app data <c>Hardware</c> folder with <c>extension.json</c> (<c>Name</c>,
/// <c>Connector</c> kind, <c>Pins</c>, <c>Gui</c>: the picture's file beside it).
/// </summary>
public record ExtensionDefinition(string Name, string Connector, List<ExtensionPin> Pins, string? Gui)
{
    public string Path { get; init; } = "";

    public static ExtensionDefinition Load(string path) => FpgaBase.ReadJson(path).Deserialize<ExtensionDefinition>()! with { Path = path };
}

/// <summary>An entry of the board list; loading it gives the board.</summary>
public interface IFpgaPackage
{
    string Name { get; }

    FpgaBase LoadFpga();
}

public class FpgaPackage(string name, Func<FpgaBase> load) : IFpgaPackage
{
    public string Name { get; } = name;

    public FpgaBase LoadFpga() => load();

    public override string ToString() => Name;
}

/// <summary>
/// A board: its name, its user pins and the picture that places them, read from a JSON definition
/// (<c>Name</c>, <c>Pins</c> of <c>Name</c>/<c>Description</c>, <c>Gui</c>: the picture's file beside it).
/// </summary>
public class FpgaBase(string? name)
{
    public string Name { get; private set; } = name ?? "";

    public List<FpgaPin> Pins { get; } = [];

    public List<FpgaInterface> Interfaces { get; } = [];

    /// <summary>The picture definition, if the board has one.</summary>
    public JsonObject? Gui { get; private set; }

    /// <summary>Reads a file or avares definition.</summary>
    public static JsonObject ReadJson(string path) => JsonNode.Parse(path.StartsWith("avares://")
        ? new StreamReader(AssetLoader.Open(new Uri(path))).ReadToEnd()
        : File.ReadAllText(path))!.AsObject();

    /// <summary>A path named in a definition, taken relative to the definition's own path.</summary>
    public static string Beside(string path, string name) =>
        path.StartsWith("avares://") ? new Uri(new Uri(path), name).ToString() : Path.Combine(Path.GetDirectoryName(path)!, name);

    public void LoadFromJson(string path)
    {
        var json = ReadJson(path);
        if (string.IsNullOrEmpty(Name)) Name = (string)json["Name"]!;
        Pins.AddRange(json["Pins"]!.Deserialize<List<FpgaPin>>()!);
        Interfaces.AddRange(json["Interfaces"]?.Deserialize<List<FpgaInterface>>() ?? []);
        if ((string?)json["Gui"] is { } gui) Gui = ReadJson(Beside(path, gui));
    }
}
