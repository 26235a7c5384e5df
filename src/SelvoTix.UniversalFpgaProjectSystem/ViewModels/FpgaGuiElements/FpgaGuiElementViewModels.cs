using System.Text.Json.Serialization;
using Avalonia;
using Avalonia.Layout;
using Avalonia.Media;
using SelvoTix.UniversalFpgaProjectSystem.Models;

namespace SelvoTix.UniversalFpgaProjectSystem.ViewModels.FpgaGuiElements;

public enum PinLabelPosition
{
    Before,
    Inside,
    After
}

/// <summary>A pin of the picture; clicking it selects the board pin that <see cref="Pin"/> names.</summary>
public class FpgaGuiElementPinViewModel : HardwareGuiElementViewModelBase
{
    public string? Pin { get; init; }

    [JsonIgnore] public FpgaPinModel? PinModel { get; set; }

    public string? Text { get; init; }

    public PinLabelPosition LabelPosition { get; init; } = PinLabelPosition.After;

    public double Width { get; init; } = 12;

    public double Height { get; init; } = 12;

    public double FontSize { get; init; } = 9;

    public IBrush? Color { get; init; } = Brushes.Goldenrod;

    public IBrush? TextColor { get; init; }

    [JsonIgnore] public CornerRadius CornerRadius => new(Math.Min(Width, Height) / 4);
}

/// <summary>A row or column of pins.</summary>
public class FpgaGuiElementPinArrayViewModel : HardwareGuiElementViewModelBase
{
    public bool IsHorizontal { get; init; }

    public Orientation Orientation => IsHorizontal ? Orientation.Horizontal : Orientation.Vertical;

    public List<FpgaGuiElementPinViewModel> PinViewModels { get; init; } = [];
}

/// <summary>Pins wrapped into rows of a given width.</summary>
public class FpgaGuiElementPinBlockViewModel : HardwareGuiElementViewModelBase
{
    public double BlockWidth { get; init; }

    public List<FpgaGuiElementPinViewModel> PinViewModels { get; init; } = [];
}

public class FpgaGuiElementTextViewModel : HardwareGuiElementViewModelBase
{
    public string? Text { get; init; }

    public IBrush? Color { get; init; }

    public double FontSize { get; init; } = 12;

    public FontWeight FontWeight { get; init; } = FontWeight.Normal;
}

/// <summary>A CRUVI LS connector, whose menu connects an extension board to the board's connector it names.</summary>
public class FpgaGuiElementCruviLsViewModel : HardwareGuiElementViewModelBase
{
    public string? Interface { get; init; }

    [JsonIgnore] public InterfaceModel? InterfaceModel { get; set; }
}
