using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SelvoTix.UniversalFpgaProjectSystem.Fpga;

namespace SelvoTix.UniversalFpgaProjectSystem.Models;

/// <summary>One bit of a port of the top entity.</summary>
public record FpgaNode(string Name, string Direction)
{
    /// <summary>The ports of a Verilog module, one node per bit of a bus.</summary>
    public static List<FpgaNode> ReadPorts(string verilog, string module)
    {
        verilog = Regex.Replace(verilog, @"//[^\n]*|/\*.*?\*/", "", RegexOptions.Singleline);
        var body = Regex.Match(verilog, $@"\bmodule\s+{module}\b(.*?)\bendmodule\b", RegexOptions.Singleline).Groups[1].Value;
        return Regex.Matches(body, @"\b(input|output|inout)\b\s*(?:wire|reg|logic)?\s*(?:signed\s*)?(?:\[\s*(\d+)\s*:\s*(\d+)\s*\])?([\w\s,]*?)(?=\)|;|\binput\b|\boutput\b|\binout\b)")
            .SelectMany(m => m.Groups[4].Value.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
                .SelectMany(name => !m.Groups[2].Success ? [new FpgaNode(name, m.Groups[1].Value)]
                    : Enumerable.Range(Math.Min(int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value)),
                            Math.Abs(int.Parse(m.Groups[2].Value) - int.Parse(m.Groups[3].Value)) + 1)
                        .Select(bit => new FpgaNode($"{name}[{bit}]", m.Groups[1].Value))))
            .ToList();
    }
}

public record FpgaConnection(FpgaPinModel PinModel, FpgaNodeModel NodeModel)
{
    public FpgaPin Pin => PinModel.Pin;

    public FpgaNode Node => NodeModel.Node;
}

public partial class FpgaPinModel(FpgaPin pin, FpgaModel fpgaModel) : ObservableObject
{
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

    public FpgaModel(FpgaBase fpga, IEnumerable<FpgaNode> nodes)
    {
        Fpga = fpga;
        PinModels = new(fpga.Pins.Select(p => new FpgaPinModel(p, this)));
        NodeModels = nodes.Select(n => new FpgaNodeModel(n)).ToList();
        VisiblePinModels = new(PinModels);
        VisibleNodeModels = new(NodeModels);
    }

    public FpgaBase Fpga { get; }

    public ObservableCollection<FpgaPinModel> PinModels { get; }

    public List<FpgaNodeModel> NodeModels { get; }

    public ObservableCollection<FpgaPinModel> VisiblePinModels { get; }

    public ObservableCollection<FpgaNodeModel> VisibleNodeModels { get; }

    public IEnumerable<FpgaConnection> Connections => PinModels.Select(p => p.Connection).OfType<FpgaConnection>();

    partial void OnSearchTextPinsChanged(string? value) => Show(VisiblePinModels, PinModels.Where(p =>
        string.IsNullOrEmpty(value) || $"{p.Pin.Name} {p.Pin.Description}".Contains(value, StringComparison.OrdinalIgnoreCase)));

    partial void OnSearchTextNodesChanged(string? value) => Show(VisibleNodeModels, NodeModels.Where(n =>
        string.IsNullOrEmpty(value) || n.Node.Name.Contains(value, StringComparison.OrdinalIgnoreCase)));

    private static void Show<T>(ObservableCollection<T> visible, IEnumerable<T> items)
    {
        visible.Clear();
        foreach (var item in items) visible.Add(item);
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
        Disconnect(pin.Connection);
        Disconnect(node.Connection);
        pin.Connection = node.Connection = new FpgaConnection(pin, node);
    }

    /// <summary>Drops a connection, given itself (from the Nodes grid) or its pin model (from the Pins grid).</summary>
    public void Disconnect(object? item)
    {
        var connection = (item as FpgaPinModel)?.Connection ?? item as FpgaConnection;
        if (connection == null) return;
        connection.PinModel.Connection = null;
        connection.NodeModel.Connection = null;
    }
}
