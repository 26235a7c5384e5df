/*
 * Tests extension boards in the pin planner on the project from FpgaCompileTests.Project. The
 * hardware directory gets JSON for a board "Twin" with two CRUVI_LS connectors and for an
 * extension "LEDs" of that connector type. The tests connect the extension from a connector's
 * menu, disconnect it, move it by drop and save and reload it. They check that its pin follows the
 * connector's FPGA pin and how node connections and the constraints file come out.
 */
using Prism.Ioc;
using SelvoTix.Essentials.Services;
using SelvoTix.UniversalFpgaProjectSystem.Behaviors;
using SelvoTix.UniversalFpgaProjectSystem.ViewModels;
using static SelvoTix.Tests.FpgaCompileTests;
using static SelvoTix.Tests.PinPlannerTests;

namespace SelvoTix.Tests;

public class ExtensionTests
{
    /// <summary>A pin planner on a board with two CRUVI LS connectors, and a LED extension in the Hardware folder.</summary>
    private static async Task<UniversalFpgaProjectPinPlannerViewModel> Planner()
    {
        var (c, main, project) = await Project();
        var hardware = c.Resolve<IPaths>().HardwareDirectory;
        Directory.CreateDirectory(Path.Combine(hardware, "Twin"));
        // Connector C1 maps A0 to P1 and C2 maps A0 to P2, so an extension pin on A0 lands on P1
        // or P2 depending on the connector.
        File.WriteAllText(Path.Combine(hardware, "Twin", "fpga.json"), """
            { "Name": "Twin", "Pins": [ { "Name": "P1", "Description": "" }, { "Name": "P2", "Description": "" } ],
              "Interfaces": [ { "Id": "C1", "Type": "CRUVI_LS", "Pins": { "A0": "P1" } }, { "Id": "C2", "Type": "CRUVI_LS", "Pins": { "A0": "P2" } } ] }
            """);
        Directory.CreateDirectory(Path.Combine(hardware, "Leds"));
        // The extension's only pin, RED, sits on connector pin A0.
        File.WriteAllText(Path.Combine(hardware, "Leds", "extension.json"), """
            { "Name": "LEDs", "Connector": "CRUVI_LS", "Pins": [ { "Name": "RED", "Description": "red LED", "ConnectorPin": "A0" } ] }
            """);
        // OpenPlanner comes from PinPlannerTests. Refreshing reads the hardware directory, and
        // only then can Twin be selected.
        var vm = OpenPlanner(c, main, project);
        await vm.RefreshFpgasButtonAsync(null);
        vm.SelectedFpgaPackage = vm.FpgaPackages.Single(p => p.Name == "Twin");
        return vm;
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task ConnectorMenuConnectsAnExtensionWhosePinsReachTheConnectorsFpgaPins()
    {
        var vm = await Planner();
        var model = vm.SelectedFpgaModel!;

        var menu = model.Interfaces[0].InterfaceMenu;
        // The menu offers the extensions of this connector's type, here only "LEDs".
        Assert.Equal(["LEDs"], menu.Select(m => m.Header));
        menu[0].Command!.Execute(null);

        var red = model.PinModels.Single(p => p.Pin.Name == "RED");
        // RED reaches P1 through C1's A0 and becomes visible among the planner's pins.
        Assert.Equal("P1", red.BoardPin.Name);
        Assert.Contains(red, model.VisiblePinModels);
        // Connecting RED to the first node, clk, is saved as the FPGA pin P1, not as RED.
        model.ConnectPin(red, model.NodeModels[0]);
        vm.Save();
        Assert.Equal(["set_io clk P1"], File.ReadAllLines(vm.ConstraintsFile));
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task SelectedExtensionIsDisconnectedWithItsPins()
    {
        var vm = await Planner();
        var model = vm.SelectedFpgaModel!;
        model.Interfaces[0].InterfaceMenu[0].Command!.Execute(null);
        var extension = model.Interfaces[0].ConnectedExtensionViewModel!.FpgaExtensionModel;
        model.ConnectPin(extension.PinModels[0], model.NodeModels[0]);

        // Selecting the extension makes it the one DisconnectCommand acts on; afterwards the
        // selection is cleared.
        model.ToggleSelectExtension(extension);
        Assert.True(extension.IsSelected);
        model.DisconnectCommand.Execute(null);

        // Disconnecting frees the connector, removes RED from the pin list and clears the node
        // connection made through it.
        Assert.Null(model.Interfaces[0].ConnectedExtensionViewModel);
        Assert.DoesNotContain(model.PinModels, p => p.Pin.Name == "RED");
        Assert.Null(model.NodeModels[0].Connection);
        Assert.Null(model.SelectedExtensionModel);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task DroppingAnExtensionOnAFreeConnectorOfItsKindMovesIt()
    {
        var vm = await Planner();
        var model = vm.SelectedFpgaModel!;
        model.Interfaces[0].InterfaceMenu[0].Command!.Execute(null);
        var extension = model.Interfaces[0].ConnectedExtensionViewModel!.FpgaExtensionModel;
        var handler = new ExtensionDropHandler();

        // A drop on the connector the extension already occupies returns false. The free connector
        // of the same type accepts it.
        Assert.False(handler.Execute(null, null!, extension, model.Interfaces[0], null));
        Assert.True(handler.Execute(null, null!, extension, model.Interfaces[1], null));

        Assert.Null(model.Interfaces[0].ConnectedExtensionViewModel);
        Assert.Same(extension, model.Interfaces[1].ConnectedExtensionViewModel!.FpgaExtensionModel);
        // After the move, RED follows C2's A0 to P2.
        Assert.Equal("P2", extension.PinModels[0].BoardPin.Name);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task ConnectedExtensionsAreSavedAndRestored()
    {
        var vm = await Planner();
        // Here the extension goes on the second connector, C2, and RED goes to the second node,
        // btn[0].
        vm.SelectedFpgaModel!.Interfaces[1].InterfaceMenu[0].Command!.Execute(null);
        var model = vm.SelectedFpgaModel;
        model.ConnectPin(model.PinModels.Single(p => p.Pin.Name == "RED"), model.NodeModels[1]);
        vm.Save();

        // A new planner on the same project reads what was saved and restores the extension on
        // connector 1, with RED still connected to btn[0].
        var again = new UniversalFpgaProjectPinPlannerViewModel(vm.Project,
            Prism.Ioc.ContainerLocator.Container.Resolve<SelvoTix.UniversalFpgaProjectSystem.Services.FpgaService>(),
            Prism.Ioc.ContainerLocator.Container.Resolve<IWindowService>());

        var restored = again.SelectedFpgaModel!.Interfaces[1].ConnectedExtensionViewModel!;
        Assert.Equal("btn[0]", restored.FpgaExtensionModel.PinModels[0].ConnectedNode?.Name);
    }
}
