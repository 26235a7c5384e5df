/*
 * Drives the pin planner window. Picking a board package builds an FpgaModel with the top module's
 * ports and then builds the board picture. When the board matches the project's Fpga property, it
 * also restores the saved extensions and set_io connections. Save writes the board and extensions
 * to the project file and rewrites the constraints file from the model's connections, and the
 * close and compile actions build on Save. The constructor reloads packages from disk first.
 */
using System.Collections.ObjectModel;
using System.Text.Json.Nodes;
using Avalonia.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using SelvoTix.Essentials.Models;
using SelvoTix.Essentials.Services;
using SelvoTix.Essentials.ViewModels;
using SelvoTix.UniversalFpgaProjectSystem.Fpga;
using SelvoTix.UniversalFpgaProjectSystem.Models;
using SelvoTix.UniversalFpgaProjectSystem.Services;
using SelvoTix.UniversalFpgaProjectSystem.ViewModels.FpgaGuiElements;

namespace SelvoTix.UniversalFpgaProjectSystem.ViewModels;

/// <summary>
/// Connects the ports of the project's top entity to the pins of its board. The board goes into the
/// project file, the connections into <c>&lt;project&gt;.pcf</c> as <c>set_io &lt;node&gt; &lt;pin&gt;</c> lines.
/// </summary>
public partial class UniversalFpgaProjectPinPlannerViewModel : FlexibleWindowViewModelBase
{
    public static readonly KeyGesture SaveGesture = new(Key.S, KeyModifiers.Control);

    private readonly FpgaService _fpgaService;

    [ObservableProperty] private GenericFpgaViewModel? _selectedFpgaViewModel;
    [ObservableProperty] private bool _hideExtensions;

    public UniversalFpgaProjectPinPlannerViewModel(UniversalFpgaProjectRoot project, FpgaService fpgaService, IWindowService windowService)
    {
        Project = project;
        _fpgaService = fpgaService;
        fpgaService.ReloadFpgaPackages();
        PinPlannerExtensions = windowService.GetUiExtensions("PinPlanner");
        // Selecting through the property setter loads the board at once; a stored name that is not
        // among the packages leaves nothing selected.
        SelectedFpgaPackage = FpgaPackages.FirstOrDefault(p => p.Name == (string?)project.Properties["Fpga"]);
    }

    public UniversalFpgaProjectRoot Project { get; }

    public string Title => $"Pin Planner - {Project.Header}";

    public string ConstraintsFile => Path.Combine(Project.FullPath, Project.Header + ".pcf");

    public ObservableCollection<IFpgaPackage> FpgaPackages => _fpgaService.FpgaPackages;

    public ObservableCollection<UiExtension> PinPlannerExtensions { get; }

    public FpgaModel? SelectedFpgaModel => SelectedFpgaViewModel?.FpgaModel;

    partial void OnSelectedFpgaViewModelChanged(GenericFpgaViewModel? value) => OnPropertyChanged(nameof(SelectedFpgaModel));

    public IFpgaPackage? SelectedFpgaPackage
    {
        get;
        set
        {
            // Setting an unchanged value returns early, so the board is not loaded again.
            if (!SetProperty(ref field, value)) return;
            SelectedFpgaViewModel = value == null ? null : Load(value.LoadFpga());
        }
    }

    /// <summary>The board with the nodes of the top entity, connected as the constraints file says for the project's board.</summary>
    private GenericFpgaViewModel Load(FpgaBase fpga)
    {
        // A missing top entity or top module gives a board with no nodes.
        var top = Project.TopEntity is { } file && Project.TopModule is { } module
            ? FpgaNode.ReadPorts(File.ReadAllText(Path.Combine(Project.FullPath, file)), module)
            : [];
        var model = new FpgaModel(fpga, top, _fpgaService.Extensions);
        // Saved extensions and connections apply only to the board the project names; any other
        // board starts unconnected.
        if (fpga.Name == (string?)Project.Properties["Fpga"])
        {
            // Entries whose connector Id or extension name is not found are skipped.
            foreach (var (connector, extension) in Project.Properties["Extensions"]?.AsObject() ?? [])
                if (model.Interfaces.FirstOrDefault(i => i.Interface.Id == connector) is { } interfaceModel &&
                    _fpgaService.Extensions.FirstOrDefault(e => e.Name == (string?)extension) is { } definition)
                    model.ConnectExtension(definition, interfaceModel);
            // Only lines of exactly three words that start with set_io are used. For example,
            // `set_io led 23` connects node led to the last board pin named 23. Lines with extra
            // options or unknown names are dropped.
            foreach (var words in File.Exists(ConstraintsFile) ? File.ReadAllLines(ConstraintsFile).Select(l => l.Split(' ', StringSplitOptions.RemoveEmptyEntries)) : [])
                if (words is ["set_io", var node, var pin] && model.NodeModels.FirstOrDefault(n => n.Node.Name == node) is { } nodeModel &&
                    model.PinModels.LastOrDefault(p => p.BoardPin.Name == pin) is { } pinModel)
                    model.ConnectPin(pinModel, nodeModel);
        }
        var gui = fpga.Gui == null ? null : HardwareGuiViewModel.Load(fpga.Gui, name => model.PinModels.FirstOrDefault(p => p.Pin.Name == name));
        // Each connector element gets the interface with the matching Id, or null when none
        // matches.
        foreach (var connector in gui?.Elements.OfType<FpgaGuiElementCruviLsViewModel>() ?? [])
            connector.InterfaceModel = model.Interfaces.FirstOrDefault(i => i.Interface.Id == connector.Interface);
        return new GenericFpgaViewModel(model, gui);
    }

    public Task RefreshFpgasButtonAsync(object? window)
    {
        // The selection is restored by name because the reload rebuilds the list and makes new
        // objects for folder boards; if the name is gone, the selection becomes null.
        var selected = SelectedFpgaPackage?.Name;
        _fpgaService.ReloadFpgaPackages();
        SelectedFpgaPackage = FpgaPackages.FirstOrDefault(p => p.Name == selected);
        return Task.CompletedTask;
    }

    public void Save()
    {
        // Without a loaded board nothing is saved, not even the constraints file.
        if (SelectedFpgaModel is not { } model) return;
        Project.Properties["Fpga"] = model.Fpga.Name;
        Project.Properties["Extensions"] = new JsonObject(model.Interfaces.Where(i => i.ConnectedExtensionViewModel != null)
            .Select(i => KeyValuePair.Create(i.Interface.Id, (JsonNode?)i.ConnectedExtensionViewModel!.FpgaExtensionModel.Definition.Name)));
        Project.Save();
        // The constraints file is rewritten completely, one line per connection in the model.
        File.WriteAllLines(ConstraintsFile, model.Connections.Select(c => $"set_io {c.Node.Name} {c.PinModel.BoardPin.Name}"));
    }

    public void SaveAndClose(object? window)
    {
        Save();
        Close(window);
    }

    public async Task SaveAndCompile(object? window)
    {
        // The window closes before compiling; the outcome then shows in notifications and the
        // error list.
        SaveAndClose(window);
        await _fpgaService.CompileAsync(Project);
    }
}
