using System.Text.Json;
using System.Text.Json.Nodes;
using Avalonia.Platform;

namespace SelvoTix.UniversalFpgaProjectSystem.Fpga;

/// <summary>An FPGA pin of a board, named as the toolchain knows it.</summary>
public record FpgaPin(string Name, string Description);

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
        if ((string?)json["Gui"] is { } gui) Gui = ReadJson(Beside(path, gui));
    }
}
