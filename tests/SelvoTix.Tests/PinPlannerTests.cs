/*
 * Tests the pin planner dialog on a project from FpgaCompileTests.Project, opened through its
 * RunContextMenu helper. OpenPlanner opens the dialog from the project's context menu, runs
 * pending UI jobs, and returns the dialog's view model; it is public, so other test classes can
 * reuse it. The tests cover board listing and refresh, the element kinds on the board picture,
 * connecting pins and nodes from either side, pin and node search, saving to the .pcf file and
 * reading it back, and parsing Verilog ports one node per bit.
 */
using Avalonia.Threading;
using Avalonia.VisualTree;
using Prism.Ioc;
using SelvoTix.Core.Views.Windows;
using SelvoTix.Essentials.Services;
using SelvoTix.UniversalFpgaProjectSystem.Models;
using SelvoTix.UniversalFpgaProjectSystem.ViewModels;
using SelvoTix.UniversalFpgaProjectSystem.ViewModels.FpgaGuiElements;
using SelvoTix.UniversalFpgaProjectSystem.Views;
using SelvoTix.UniversalFpgaProjectSystem.Views.FpgaGuiElements;
using static SelvoTix.Tests.FpgaCompileTests;

namespace SelvoTix.Tests;

public class PinPlannerTests
{
    public static UniversalFpgaProjectPinPlannerViewModel OpenPlanner(IContainerProvider c, MainView main, UniversalFpgaProjectRoot project)
    {
        RunContextMenu(c, main, project, "Pin Planner");
        // The dialog is created through the UI thread queue, so the jobs must run before the last
        // virtual dialog is read.
        Dispatcher.UIThread.RunJobs();
        return (UniversalFpgaProjectPinPlannerViewModel)main.VirtualDialogModels.Last().Dialog.DataContext!;
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task PinPlannerOpensOnTheProjectAndListsTheBoards()
    {
        var (c, main, project) = await Project();
        var board = Path.Combine(c.Resolve<IPaths>().HardwareDirectory, "Tiny");
        // An empty board folder is not listed: until fpga.json is written, only CYC5000 appears.
        Directory.CreateDirectory(board);

        var vm = OpenPlanner(c, main, project);
        Assert.IsType<UniversalFpgaProjectPinPlannerView>(main.VirtualDialogModels.Last().Dialog);
        Assert.Equal("Pin Planner - p", vm.Title);
        Assert.Equal(["CYC5000"], vm.FpgaPackages.Select(p => p.Name));
        Assert.Null(vm.SelectedFpgaModel);

        File.WriteAllText(Path.Combine(board, "fpga.json"), """{ "Name": "Tiny", "Pins": [ { "Name": "P1", "Description": "only pin" } ] }""");
        // The refresh picks up the new board. Its fpga.json describes no picture, so the board
        // view model's Image is null.
        await vm.RefreshFpgasButtonAsync(null);
        Assert.Equal(["CYC5000", "Tiny"], vm.FpgaPackages.Select(p => p.Name));
        vm.SelectedFpgaPackage = vm.FpgaPackages[1];
        Assert.Equal(["P1"], vm.SelectedFpgaModel!.PinModels.Select(p => p.Pin.Name));
        Assert.Null(vm.SelectedFpgaViewModel!.Image);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task BoardShowsItsPictureWithEveryElementKindAndItsPinsAndTheTopEntityNodes()
    {
        var (c, main, project) = await Project();
        var vm = OpenPlanner(c, main, project);

        vm.SelectedFpgaPackage = vm.FpgaPackages[0];
        // Running the UI jobs lets the board image and its visual pin views be built before they
        // are inspected.
        Dispatcher.UIThread.RunJobs();

        var elements = vm.SelectedFpgaViewModel!.Image!.Elements;
        Assert.Contains(elements, e => e is FpgaGuiElementPinViewModel { Text: "CLK12M", PinModel.Pin.Name: "F14" });
        // Exactly eight entries of the single pin array are bound to a pin model; any others have
        // none.
        Assert.Equal(8, elements.OfType<FpgaGuiElementPinArrayViewModel>().Single().PinViewModels.Count(p => p.PinModel != null));
        Assert.Single(elements.OfType<FpgaGuiElementPinBlockViewModel>());
        Assert.Contains(elements, e => e is FpgaGuiElementTextViewModel { Text: "CYC5000" });
        // The CRUVI LS element carries an interface model with six pins.
        Assert.Contains(elements, e => e is FpgaGuiElementCruviLsViewModel { InterfaceModel.Interface.Pins.Count: 6 });
        var dialog = main.VirtualDialogModels.Last().Dialog;
        Assert.NotEmpty(dialog.GetVisualDescendants().OfType<FpgaGuiElementPinView>());
        Assert.Contains(vm.SelectedFpgaModel!.PinModels, p => p.Pin is { Name: "F14", Description: "CLK12M: 12 MHz clock" });
        // Nodes come from the project's top module with vectors split per bit, in port order: clk,
        // then btn, then led.
        Assert.Equal(["clk", "btn[0]", "btn[1]", "led[0]", "led[1]", "led[2]"], vm.SelectedFpgaModel.NodeModels.Select(n => n.Node.Name));
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task ConnectingAndDisconnectingFromEitherGrid()
    {
        var (c, main, project) = await Project();
        var vm = OpenPlanner(c, main, project);
        vm.SelectedFpgaPackage = vm.FpgaPackages[0];
        var model = vm.SelectedFpgaModel!;
        var pin = model.PinModels.Single(p => p.Pin.Name == "L16");

        // Selecting a pin and a node and then running ConnectCommand links them both ways: the pin
        // reports the node, and the node's Connection reports the pin.
        model.SelectPin(pin);
        model.SelectedNodeModel = model.NodeModels.Single(n => n.Node.Name == "led[0]");
        model.ConnectCommand.Execute(null);
        Assert.True(pin.IsSelected);
        Assert.Equal("led[0]", pin.ConnectedNode?.Name);
        Assert.Equal("L16", model.SelectedNodeModel.Connection?.Pin.Name);

        // Disconnect works when given the pin or the node's connection, and either way it clears
        // the link on both sides.
        model.Disconnect(pin);
        Assert.Null(model.SelectedNodeModel.Connection);
        model.ConnectCommand.Execute(null);
        model.Disconnect(model.SelectedNodeModel.Connection);
        Assert.Null(pin.Connection);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task SearchBoxesFilterPinsAndNodes()
    {
        var (c, main, project) = await Project();
        var vm = OpenPlanner(c, main, project);
        vm.SelectedFpgaPackage = vm.FpgaPackages[0];

        // Pin search finds F14 from "clk12", which appears in its "CLK12M" text. Node search "BTN"
        // finds btn[0] and btn[1], so both searches ignore case.
        vm.SelectedFpgaModel!.SearchTextPins = "clk12";
        vm.SelectedFpgaModel.SearchTextNodes = "BTN";

        Assert.Equal(["F14"], vm.SelectedFpgaModel.VisiblePinModels.Select(p => p.Pin.Name));
        Assert.Equal(["btn[0]", "btn[1]"], vm.SelectedFpgaModel.VisibleNodeModels.Select(n => n.Node.Name));
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task SavedBoardAndConnectionsAreReadWhenThePlannerOpensAgain()
    {
        var (c, main, project) = await Project();
        var vm = OpenPlanner(c, main, project);
        vm.SelectedFpgaPackage = vm.FpgaPackages[0];
        var model = vm.SelectedFpgaModel!;
        model.ConnectPin(model.PinModels.Single(p => p.Pin.Name == "F14"), model.NodeModels[0]);
        // SaveAndClose writes each connection to p.pcf as a set_io line, node name first and pin
        // second.
        vm.SaveAndClose(main.VirtualDialogModels.Last().Dialog);

        Assert.Equal(["set_io clk F14"], File.ReadAllLines(Path.Combine(project.FullPath, "p.pcf")));
        // Reopening the planner restores the chosen board and the first node's connection from the
        // saved project.
        var again = OpenPlanner(c, main, project);
        Assert.Equal("CYC5000", again.SelectedFpgaPackage?.Name);
        Assert.Equal("F14", again.SelectedFpgaModel!.NodeModels[0].Connection?.Pin.Name);
    }

    [Fact]
    public void VerilogPortsAreReadOneNodePerBit()
    {
        var nodes = FpgaNode.ReadPorts("""
            module other(input x); endmodule
            module top(input clk, // clock
                       output reg [1:0] led, inout wire [0:1] io, output done);
              input rst; /* input gone; */
            endmodule
            """, "top");

        Assert.Equal(["clk input", "led[0] output", "led[1] output", "io[0] inout", "io[1] inout", "done output", "rst input"],
            nodes.Select(n => $"{n.Name} {n.Direction}"));
    }
}
