/*
 * Tests the command palette on the project from FpgaCompileTests.Project. Each test opens the
 * palette with a real Ctrl+Shift+P key press on the main window and then drives its
 * CommandManagerViewModel directly. The tests cover the Actions tab with gestures, the Files tab
 * reached by changing tabs, case-insensitive filtering, running or refusing the selection, and
 * gestures acting as key bindings of the window. The palette and the dialogs it opens appear in
 * MainView.VirtualDialogModels, whose count the tests poll with TestApp.Until.
 */
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Input;
using Avalonia.Threading;
using Avalonia.VisualTree;
using SelvoTix.ApplicationCommands.ViewModels;
using SelvoTix.ApplicationCommands.Views;
using SelvoTix.Core.Views.Windows;
using SelvoTix.Settings.Views;
using static SelvoTix.Tests.FpgaCompileTests;

namespace SelvoTix.Tests;

public class CommandPaletteTests
{
    /// <summary>
    /// Focuses the first visible, enabled TextBox under the main view, so the key press that
    /// follows has a focused target inside the main view. First throws if no such box exists.
    /// </summary>
    private static void FocusMainView(MainView main) =>
        main.GetVisualDescendants().OfType<TextBox>().First(t => t.IsEffectivelyVisible && t.IsEffectivelyEnabled).Focus();

    /// <summary>
    /// The palette is taken to be the last virtual dialog. Assert.IsType fails the test if that
    /// dialog is anything else.
    /// </summary>
    private static async Task<(MainView Main, Window Window, CommandManagerViewModel Vm)> OpenPalette()
    {
        var (_, main, _) = await Project();
        var window = (Window)TopLevel.GetTopLevel(main)!;
        FocusMainView(main);
        window.KeyPress(Key.P, RawInputModifiers.Control | RawInputModifiers.Shift);
        // Draining the UI dispatcher lets the gesture's command run and add the palette before the
        // dialog list is read.
        Dispatcher.UIThread.RunJobs();
        var palette = Assert.IsType<CommandManagerView>(main.VirtualDialogModels.Last().Dialog);
        return (main, window, (CommandManagerViewModel)palette.DataContext!);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task PaletteListsTheActionsWithTheirGesturesAndTheFilesOfTheOpenProjects()
    {
        var (_, _, vm) = await OpenPalette();

        // Each row is rendered as "name gesture", so a command without a gesture keeps a trailing
        // space, as in "About ".
        var actions = vm.Tabs[0].VisibleItems.Select(i => $"{i.Command.Name} {i.Command.ActiveGesture}").ToList();
        // Subset lets the Actions tab hold more commands than these seven; it only requires these
        // names with exactly these gestures.
        Assert.Subset(actions.ToHashSet(), new HashSet<string> { "New Project Ctrl+Shift+N", "Open Project Ctrl+O", "Save Ctrl+S",
            "Settings Ctrl+Alt+S", "About ", "Compile F5", "Command Palette Ctrl+Shift+P" });
        Assert.Equal("Ctrl+Tab: next tab", vm.SelectedTab.HintText);
        vm.ChangeTabCommand.Execute(null);
        Assert.Equal("Files", vm.SelectedTab.Title);
        // The Files tab lists the project's files, top.v then p.fpgaproj, in this order.
        Assert.Equal(["top.v", "p.fpgaproj"], vm.SelectedTab.VisibleItems.Select(i => i.Command.Name));
        // The second tab change returns to Actions, so changing tabs wraps around.
        vm.ChangeTabCommand.Execute(null);
        Assert.Equal("Actions", vm.SelectedTab.Title);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task TypingFiltersIgnoringCaseAndTheSelectionRunsAndCloses()
    {
        var (main, _, vm) = await OpenPalette();

        // "ABOU" still matches "About" although the case differs, and it matches no other command.
        vm.SelectedTab.SearchText = "ABOU";
        Assert.Equal(["About"], vm.SelectedTab.VisibleItems.Select(i => i.Command.Name));
        vm.ExecuteSelection(main.VirtualDialogModels.Last().Dialog);
        // Running About closes the palette and opens the About dialog, so exactly one dialog
        // remains. The swap is not immediate, which is why the test polls.
        await TestApp.Until(() => main.VirtualDialogModels.Count == 1);
        Assert.IsType<AboutView>(main.VirtualDialogModels[0].Dialog);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task ACommandThatCannotRunNowIsDisabledAndDoesNotRun()
    {
        var (main, _, vm) = await OpenPalette();

        // The selected Save command must report itself disabled, and executing the selection must
        // leave the palette as the only dialog.
        vm.SelectedTab.SearchText = "save";
        Assert.False(vm.SelectedTab.SelectedItem!.IsEnabled);
        vm.ExecuteSelection(main.VirtualDialogModels.Last().Dialog);

        Assert.IsType<CommandManagerView>(main.VirtualDialogModels.Single().Dialog);
        vm.Close(main.VirtualDialogModels.Last().Dialog);
        await TestApp.Until(() => main.VirtualDialogModels.Count == 0);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task CommandGesturesAreKeyBindingsOfTheMainWindow()
    {
        var (main, window, vm) = await OpenPalette();
        // The palette is closed first, so the Ctrl+Alt+S press below is handled by the main window
        // alone.
        vm.Close(main.VirtualDialogModels.Last().Dialog);
        await TestApp.Until(() => main.VirtualDialogModels.Count == 0);

        FocusMainView(main);
        window.KeyPress(Key.S, RawInputModifiers.Control | RawInputModifiers.Alt);
        Dispatcher.UIThread.RunJobs();

        Assert.IsType<ApplicationSettingsView>(main.VirtualDialogModels.Single().Dialog);
    }
}
