/*
 * Holds the pin planning of one board: its FPGA pins, the bits of the design's top module ports,
 * and the one-to-one connections between them. ReadPorts turns Verilog text into port bits.
 * FpgaModel wraps pins and nodes in models, filters them by search text into visible lists, and
 * links a pin and a node through one FpgaConnection that both point to. Extensions placed on
 * connectors add their own pins, each mapped through the connector to the FPGA pin it reaches.
 * Moving an extension updates that mapping; removing it drops its pins and their connections.
 */
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SelvoTix.Essentials.ViewModels;
using SelvoTix.UniversalFpgaProjectSystem.Fpga;
using SelvoTix.UniversalFpgaProjectSystem.ViewModels;

namespace SelvoTix.UniversalFpgaProjectSystem.Models;

/// <summary>One bit of a port of the top entity.</summary>
public record FpgaNode(string Name, string Direction)
{
    public static string WithoutComments(string verilog) => Regex.Replace(verilog, @"//[^\n]*|/\*.*?\*/", "", RegexOptions.Singleline);

    /// <summary>The ports of a Verilog module, one node per bit of a bus.</summary>
    public static List<FpgaNode> ReadPorts(string verilog, string module)
    {
        // Comments go first, so ports in commented-out code are not read and a module keyword
        // inside a comment does not cut the body.
        verilog = WithoutComments(verilog);
        // The lazy match ends the body at the first endmodule after the name. A module that is not
        // found gives an empty body and an empty list.
        var body = Regex.Match(verilog, $@"\bmodule\s+{module}\b(.*?)\bendmodule\b", RegexOptions.Singleline).Groups[1].Value;
        // Each match is a direction keyword with optional type, signed and [a:b] range, then a
        // name list that runs to the next ), ; or direction keyword. That stop splits (input a, b,
        // output [3:0] q) into two matches. A range gives one node per bit from the lower index
        // up: [3:0] q gives q[0] to q[3].
        return Regex.Matches(body, @"\b(input|output|inout)\b\s*(?:wire|reg|logic)?\s*(?:signed\s*)?(?:\[\s*(\d+)\s*:\s*(\d+)\s*\])?([\w\s,]*?)(?=\)|;|\binput\b|\boutput\b|\binout\b)")
            .SelectMany(m => m.Groups[4].Value.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .SelectMany(name => !m.Groups[2].Success ? [new FpgaNode(name, m.Groups[1].Value)]
                    : Enumerable.Range(Math.Min(int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value)),
                            Math.Abs(int.Parse(m.Groups[2].Value) - int.Parse(m.Groups[3].Value)) + 1)
                        .Select(bit => new FpgaNode($"{name}[{bit}]", m.Groups[1].Value))))
            .ToList();
    }
}

/// <summary>
/// The pin model and the node model hold this same instance, so either side reaches the other.
/// </summary>
public record FpgaConnection(FpgaPinModel PinModel, FpgaNodeModel NodeModel)
{
    public FpgaPin Pin => PinModel.Pin;

    public FpgaNode Node => NodeModel.Node;
}

public partial class FpgaPinModel(FpgaPin pin, FpgaModel fpgaModel) : ObservableObject
{
    /// <summary>The FPGA pin that this pin reaches: itself, or for a pin of an extension the pin of its connector.</summary>
    public FpgaPin BoardPin { get; set; } = pin;

    /// <summary>
    /// A change of Connection also raises notices for ConnectedNode and ToolTipText, which are
    /// computed from it.
    /// </summary>
    [ObservableProperty] [NotifyPropertyChangedFor(nameof(ConnectedNode), nameof(ToolTipText))]
    private FpgaConnection? _connection;

    [ObservableProperty] private bool _isSelected;

    public FpgaPin Pin { get; } = pin;

    public FpgaModel FpgaModel { get; } = fpgaModel;

    public FpgaNode? ConnectedNode => Connection?.Node;

    public string ToolTipText => $"{Pin.Name}: {Pin.Description}" + (ConnectedNode is { } node ? $" ({node.Name})" : "");
}

public partial class FpgaNodeModel(FpgaNode node) : ObservableObject
{
    [ObservableProperty] private FpgaConnection? _connection;

    public FpgaNode Node { get; } = node;
}

/// <summary>The pins of a board and the nodes of the design, and the connections between them.</summary>
public partial class FpgaModel : ObservableObject
{
    [ObservableProperty] private string? _searchTextPins;
    [ObservableProperty] private string? _searchTextNodes;
    [ObservableProperty] private FpgaPinModel? _selectedPinModel;
    [ObservableProperty] private FpgaNodeModel? _selectedNodeModel;

    [ObservableProperty] private FpgaExtensionModel? _selectedExtensionModel;

    public FpgaModel(FpgaBase fpga, IEnumerable<FpgaNode> nodes, List<ExtensionDefinition> extensions)
    {
        Fpga = fpga;
        AvailableExtensions = extensions;
        Interfaces = fpga.Interfaces.Select(i => new InterfaceModel(i, this)).ToList();
        DisconnectCommand = new RelayCommand(() => DisconnectExtension(SelectedExtensionModel));
        PinModels = new(fpga.Pins.Select(p => new FpgaPinModel(p, this)));
        NodeModels = nodes.Select(n => new FpgaNodeModel(n)).ToList();
        VisiblePinModels = new(PinModels);
        VisibleNodeModels = new(NodeModels);
        // Extension pins are added and removed later, so the pin filter is rerun with the current
        // text to keep the visible list in step.
        PinModels.CollectionChanged += (_, _) => OnSearchTextPinsChanged(SearchTextPins);
    }

    public FpgaBase Fpga { get; }

    public List<ExtensionDefinition> AvailableExtensions { get; }

    public List<InterfaceModel> Interfaces { get; }

    /// <summary>Disconnects the selected extension.</summary>
    public RelayCommand DisconnectCommand { get; }

    public ObservableCollection<FpgaPinModel> PinModels { get; }

    public List<FpgaNodeModel> NodeModels { get; }

    public ObservableCollection<FpgaPinModel> VisiblePinModels { get; }

    public ObservableCollection<FpgaNodeModel> VisibleNodeModels { get; }

    public IEnumerable<FpgaConnection> Connections => PinModels.Select(p => p.Connection).OfType<FpgaConnection>();

    /// <summary>
    /// Case-insensitive match on name and description joined by a space; null or empty text shows
    /// every pin. An extension's name is part of its pins' descriptions, so it finds them too.
    /// </summary>
    partial void OnSearchTextPinsChanged(string? value) => Show(VisiblePinModels, PinModels.Where(p =>
        string.IsNullOrEmpty(value) || $"{p.Pin.Name} {p.Pin.Description}".Contains(value, StringComparison.OrdinalIgnoreCase)));

    partial void OnSearchTextNodesChanged(string? value) => Show(VisibleNodeModels, NodeModels.Where(n =>
        string.IsNullOrEmpty(value) || n.Node.Name.Contains(value, StringComparison.OrdinalIgnoreCase)));

    /// <summary>
    /// Refilled in place rather than replaced, so bindings keep the same collection instance.
    /// </summary>
    private static void Show<T>(ObservableCollection<T> visible, IEnumerable<T> items)
    {
        visible.Clear();
        foreach (var item in items) visible.Add(item);
    }

    public FpgaExtensionModel ConnectExtension(ExtensionDefinition definition, InterfaceModel connector)
    {
        // A connector holds one extension: any extension already there is removed, with its pins
        // and their connections, before the new one is placed.
        DisconnectExtension(connector.ConnectedExtensionViewModel?.FpgaExtensionModel);
        var extension = new FpgaExtensionModel(definition, connector);
        // Pin models are built in the definition's pin order, which MoveExtension relies on when
        // pairing them by position.
        extension.PinModels.AddRange(definition.Pins.Select(p => new FpgaPinModel(new FpgaPin(p.Name, $"{definition.Name}: {p.Description}"), this)));
        foreach (var pin in extension.PinModels) PinModels.Add(pin);
        // Also serves first placement: the new model's InterfaceModel is already this connector,
        // so clearing it and then setting it leaves the connector holding the new extension.
        MoveExtension(extension, connector);
        return extension;
    }

    /// <summary>Puts an extension on a connector; its pins then reach the FPGA pins of that connector.</summary>
    public void MoveExtension(FpgaExtensionModel extension, InterfaceModel connector)
    {
        extension.InterfaceModel.ConnectedExtensionViewModel = null;
        extension.InterfaceModel = connector;
        // Example: an extension pin with ConnectorPin 3, on a connector whose Pins map 3 to
        // PIN_A5, gets BoardPin PIN_A5. A connector pin missing from the map, or a board pin name
        // not on the board, throws.
        foreach (var (pin, model) in extension.Definition.Pins.Zip(extension.PinModels))
            model.BoardPin = Fpga.Pins.First(p => p.Name == connector.Interface.Pins[pin.ConnectorPin]);
        // This view model marks the connector as taken: the drop handler refuses a connector that
        // has one, and ConnectExtension reaches the old extension through it.
        connector.ConnectedExtensionViewModel = new GenericExtensionViewModel(extension);
    }

    public void DisconnectExtension(FpgaExtensionModel? extension)
    {
        if (extension == null) return;
        // Each pin loses its connection first, so no node keeps pointing to a removed pin.
        // Removing it from PinModels then reruns the pin filter.
        foreach (var pin in extension.PinModels)
        {
            Disconnect(pin);
            PinModels.Remove(pin);
        }
        extension.InterfaceModel.ConnectedExtensionViewModel = null;
        if (SelectedExtensionModel == extension) SelectedExtensionModel = null;
    }

    /// <summary>
    /// Selecting the selected extension again deselects it, and anything that is not an extension
    /// also deselects.
    /// </summary>
    public void ToggleSelectExtension(object? extension) =>
        SelectedExtensionModel = SelectedExtensionModel == extension ? null : extension as FpgaExtensionModel;

    partial void OnSelectedExtensionModelChanged(FpgaExtensionModel? oldValue, FpgaExtensionModel? newValue)
    {
        if (oldValue != null) oldValue.IsSelected = false;
        if (newValue != null) newValue.IsSelected = true;
    }

    partial void OnSelectedPinModelChanged(FpgaPinModel? oldValue, FpgaPinModel? newValue)
    {
        if (oldValue != null) oldValue.IsSelected = false;
        if (newValue != null) newValue.IsSelected = true;
    }

    public void SelectPin(object? pin) => SelectedPinModel = pin as FpgaPinModel;

    [RelayCommand]
    private void Connect()
    {
        if (SelectedPinModel != null && SelectedNodeModel != null) ConnectPin(SelectedPinModel, SelectedNodeModel);
    }

    /// <summary>Connects a pin and a node, dropping what either was connected to.</summary>
    public void ConnectPin(FpgaPinModel pin, FpgaNodeModel node)
    {
        // Both old connections are dropped in full, so no pin or node ever holds two. Example:
        // with A–x and B–y, connecting A to y leaves x and B unconnected.
        Disconnect(pin.Connection);
        Disconnect(node.Connection);
        pin.Connection = node.Connection = new FpgaConnection(pin, node);
    }

    /// <summary>Drops a connection, given itself (from the Nodes grid) or its pin model (from the Pins grid).</summary>
    public void Disconnect(object? item)
    {
        // A pin model gives its own connection, and a connection is used as it is. An unconnected
        // pin or any other item does nothing, and both ends are cleared so neither keeps a link.
        var connection = (item as FpgaPinModel)?.Connection ?? item as FpgaConnection;
        if (connection == null) return;
        connection.PinModel.Connection = null;
        connection.NodeModel.Connection = null;
    }
}

/// <summary>A connector of the board, with the menu of the extensions that fit it and the one connected.</summary>
public partial class InterfaceModel(FpgaInterface connector, FpgaModel fpgaModel) : ObservableObject
{
    [ObservableProperty] private GenericExtensionViewModel? _connectedExtensionViewModel;

    public FpgaInterface Interface { get; } = connector;

    public FpgaModel FpgaModel { get; } = fpgaModel;

    /// <summary>
    /// Rebuilt on each read from the extensions whose connector kind equals this connector's type.
    /// Each entry's command connects that extension here and replaces any extension already
    /// present.
    /// </summary>
    public ObservableCollection<MenuItemViewModel> InterfaceMenu => new(FpgaModel.AvailableExtensions
        .Where(e => e.Connector == Interface.Type)
        .Select(e => new MenuItemViewModel(e.Name) { Command = new RelayCommand(() => FpgaModel.ConnectExtension(e, this)) }));
}

/// <summary>An extension board connected to a connector of the board.</summary>
public partial class FpgaExtensionModel(ExtensionDefinition definition, InterfaceModel interfaceModel) : ObservableObject
{
    [ObservableProperty] private bool _isSelected;

    public ExtensionDefinition Definition { get; } = definition;

    public InterfaceModel InterfaceModel { get; set; } = interfaceModel;

    public List<FpgaPinModel> PinModels { get; } = [];
}
