/*
 * View models for the pin planner's pictures: a board together with its FpgaModel, and an
 * extension board whose picture loads in the background. A picture is JSON deserialised into a
 * size and a list of typed elements, with brushes, enums and font weights read from strings. Load
 * then gives each pin element the pin model whose name it carries. Pictures are read only, so the
 * converters throw if asked to write.
 */
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;
using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;
using SelvoTix.UniversalFpgaProjectSystem.Models;
using SelvoTix.UniversalFpgaProjectSystem.ViewModels.FpgaGuiElements;

namespace SelvoTix.UniversalFpgaProjectSystem.ViewModels;

/// <summary>A board's picture and its model.</summary>
public partial class GenericFpgaViewModel(FpgaModel fpgaModel, HardwareGuiViewModel? image) : ObservableObject
{
    [ObservableProperty] private bool _isLoading;

    public FpgaModel FpgaModel { get; } = fpgaModel;

    public HardwareGuiViewModel? Image { get; } = image;
}

/// <summary>An extension board on a connector, with its picture once loaded.</summary>
public partial class GenericExtensionViewModel : ObservableObject
{
    [ObservableProperty] private bool _isLoading = true;
    [ObservableProperty] private HardwareGuiViewModel? _guiModel;

    public GenericExtensionViewModel(FpgaExtensionModel extension)
    {
        FpgaExtensionModel = extension;
        // LoadAsync runs without being awaited, so the constructor returns at once; IsLoading is
        // true from the start and turns false when loading ends.
        _ = LoadAsync();
    }

    public FpgaExtensionModel FpgaExtensionModel { get; }

    private async Task LoadAsync()
    {
        var definition = FpgaExtensionModel.Definition;
        // An extension with no picture only clears IsLoading and leaves GuiModel null.
        if (definition.Gui != null)
        {
            // The file is read off the calling thread, at the path FpgaBase.Beside builds from the
            // definition's path and its Gui entry.
            var json = await Task.Run(() => Fpga.FpgaBase.ReadJson(Fpga.FpgaBase.Beside(definition.Path, definition.Gui)));
            GuiModel = HardwareGuiViewModel.Load(json, name => FpgaExtensionModel.PinModels.FirstOrDefault(p => p.Pin.Name == name));
        }
        IsLoading = false;
    }
}

/// <summary>An element of a picture, at X, Y of its canvas; the JSON field <c>Type</c> names its kind.</summary>
[JsonPolymorphic(TypeDiscriminatorPropertyName = "Type")]
[JsonDerivedType(typeof(FpgaGuiElementPinViewModel), "Pin")]
[JsonDerivedType(typeof(FpgaGuiElementPinArrayViewModel), "PinArray")]
[JsonDerivedType(typeof(FpgaGuiElementPinBlockViewModel), "PinBlock")]
[JsonDerivedType(typeof(FpgaGuiElementTextViewModel), "Text")]
[JsonDerivedType(typeof(FpgaGuiElementCruviLsViewModel), "CruviLs")]
public class HardwareGuiElementViewModelBase
{
    public double X { get; init; }

    public double Y { get; init; }

    public double Rotation { get; init; }
}

/// <summary>A picture of a board: its size and its elements.</summary>
public class HardwareGuiViewModel
{
    private static readonly JsonSerializerOptions Options = new()
    {
        Converters = { new JsonStringEnumConverter(), new BrushConverter(), new FontWeightConverter() }
    };

    public double Width { get; init; }

    public double Height { get; init; }

    public List<HardwareGuiElementViewModelBase> Elements { get; init; } = [];

    /// <summary>Reads a picture definition, joining each pin element to the pin that it names.</summary>
    public static HardwareGuiViewModel Load(JsonObject json, Func<string?, FpgaPinModel?> pinModel)
    {
        // Property names are matched case-sensitively, so the JSON must use Width, Height,
        // Elements and so on exactly. An element without a Type field is read as a plain
        // HardwareGuiElementViewModelBase, which the loop below skips.
        var gui = json.Deserialize<HardwareGuiViewModel>(Options)!;
        // Pins nested in arrays and blocks get their model as well as single pins; text and
        // connector elements give no pins.
        foreach (var pin in gui.Elements.SelectMany(e => e switch
                 {
                     FpgaGuiElementPinViewModel p => [p],
                     FpgaGuiElementPinArrayViewModel a => a.PinViewModels,
                     FpgaGuiElementPinBlockViewModel b => b.PinViewModels,
                     _ => []
                 }))
            pin.PinModel = pinModel(pin.Pin);
        return gui;
    }

    private class BrushConverter : JsonConverter<IBrush>
    {
        /// <summary>
        /// Takes whatever Brush.Parse accepts, for example "Red" or "#FF0000"; a string it can't
        /// parse throws.
        /// </summary>
        public override IBrush Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
            Brush.Parse(reader.GetString()!);

        public override void Write(Utf8JsonWriter writer, IBrush value, JsonSerializerOptions options) => throw new NotSupportedException();
    }

    private class FontWeightConverter : JsonConverter<FontWeight>
    {
        /// <summary>
        /// Names must match FontWeight members case-sensitively, for example "Bold"; because this
        /// is Enum.Parse, a numeric string such as "700" also parses.
        /// </summary>
        public override FontWeight Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options) =>
            Enum.Parse<FontWeight>(reader.GetString()!);

        public override void Write(Utf8JsonWriter writer, FontWeight value, JsonSerializerOptions options) => throw new NotSupportedException();
    }
}
