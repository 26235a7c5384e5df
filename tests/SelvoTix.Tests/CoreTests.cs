/*
 * Tests the application shell started by TestApp.Start, which returns a container, the MainView
 * and its window. The tests cover the main view model and its welcome document, bringing back a
 * closed tool through the View menu, and opening, undoing and saving a file in an editor. They
 * also cover the status bar's stop button, virtual dialogs, notification actions and the About
 * dialog's version text. Menus are run through their view-model commands and buttons through
 * raised Click events. Until polls for changes that land asynchronously.
 */
using Avalonia.Controls;
using Avalonia.Controls.Notifications;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Prism.Ioc;
using SelvoTix.Core.Launcher;
using SelvoTix.Core.ViewModels.DockViews;
using SelvoTix.Core.ViewModels.Windows;
using SelvoTix.Core.Views.Controls;
using SelvoTix.Core.Views.DockViews;
using SelvoTix.Core.Views.Windows;
using SelvoTix.Essentials.Controls;
using SelvoTix.Essentials.Enums;
using SelvoTix.Essentials.Services;
using static SelvoTix.Tests.TestApp;

namespace SelvoTix.Tests;

public class CoreTests
{
    /// <summary>
    /// Raises Click on the first logical descendant Button whose Content equals the text. Equals
    /// compares the content object with the string, so a button whose content is a control never
    /// matches.
    /// </summary>
    private static void Click(Control root, string text) =>
        root.GetLogicalDescendants().OfType<Button>().First(b => Equals(b.Content, text)).RaiseEvent(new RoutedEventArgs(Button.ClickEvent));

    /// <summary>
    /// Single throws unless exactly one top menu and one item under it carry these headers, so a
    /// renamed or duplicated header fails the test here.
    /// </summary>
    private static void RunMenu(MainWindowViewModel vm, string top, string item) =>
        vm.MainMenu.Single(m => m.Header == top).Items!.Single(i => i.Header == item).Command!.Execute(null);

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public void MainViewComesUpOnItsViewModelWithTheWelcomeDocument()
    {
        var (_, view, window) = Start();

        var vm = Assert.IsType<MainWindowViewModel>(view.DataContext);
        Assert.IsType<WelcomeScreenViewModel>(vm.DockService.CurrentDocument);
        Assert.Single(window.GetVisualDescendants().OfType<WelcomeScreenView>());
        // The headers keep their underscore access-key markers.
        Assert.Equal(["_File", "_View", "_Help"], vm.MainMenu.Select(m => m.Header));
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public void ViewMenuShowsAToolAgainAfterItWasClosed()
    {
        var (container, view, _) = Start();
        var layout = container.Resolve<IDockService>().Layout!;
        // Single also proves that the default layout holds exactly one dockable with Id
        // "ErrorList".
        var errorList = layout.Factory!.Find(d => d.Id == "ErrorList").Single();

        layout.Factory.CloseDockable(errorList);
        Assert.Empty(layout.Factory.Find(d => d.Id == "ErrorList"));
        RunMenu((MainWindowViewModel)view.DataContext!, "_View", "Error List");

        // The menu brings back the same instance that was closed, not a new one, and makes it the
        // active dockable of its owner dock.
        Assert.Same(errorList, layout.Factory.Find(d => d.Id == "ErrorList").Single());
        Assert.Same(errorList, ((Dock.Model.Core.IDock)errorList.Owner!).ActiveDockable);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task FileOpensInAnEditorAtItsLineUndoRevertsAndSaveWrites()
    {
        var (_, view, _) = Start();
        var vm = (MainWindowViewModel)view.DataContext!;
        var file = Path.Combine(NewFolder(), "top.v");
        File.WriteAllText(file, "module top;\nwire a;\nendmodule\n");

        var editor = Assert.IsType<EditViewModel>(await vm.DockService.OpenFileAsync(file, 2));
        Assert.Same(editor, vm.CurrentEditor);
        Assert.Equal(2, editor.Editor.TextArea.Caret.Line);
        editor.Editor.Document.Insert(0, "// ");
        Assert.True(editor.IsDirty);
        // Undo is taken from the dock service's current document, so this also checks that the new
        // editor became current.
        vm.DockService.CurrentDocument!.Undo!.Execute(null);
        Assert.Equal("module top;\nwire a;\nendmodule\n", editor.Editor.Text);

        editor.Editor.Document.Insert(0, "// ");
        // Opening a file that is already open returns the same editor, which keeps its unsaved
        // insert.
        Assert.Same(editor, await vm.DockService.OpenFileAsync(file));
        RunMenu(vm, "_File", "_Save");
        // The Save menu item writes the edited text, so the file now starts with the inserted "//
        // ".
        Assert.StartsWith("// module", File.ReadAllText(file));
        Assert.False(editor.IsDirty);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task TerminableProcessShowsTheStopButtonAndTheConfirmedDialogTerminatesIt()
    {
        var (container, view, _) = Start();
        var state = container.Resolve<IApplicationStateService>();
        // The stop button is found by its place in the layout: it is the one Button whose parent
        // StackPanel starts with a Separator.
        var stop = view.GetVisualDescendants().OfType<Button>().Single(b => b.Parent is StackPanel { Children: [Separator, ..] });
        var terminated = 0;

        // A state added with only a name leaves the button hidden. The state added with
        // AppState.Loading and a terminate callback shows it.
        var indexing = state.AddState("Indexing");
        Dispatcher.UIThread.RunJobs();
        Assert.False(stop.IsEffectivelyVisible);
        var process = state.AddState("Compiling", AppState.Loading, () => terminated++);
        Dispatcher.UIThread.RunJobs();
        Assert.True(stop.IsEffectivelyVisible);

        stop.Command!.Execute(null);
        // Stop first asks for confirmation in a dialog. Answering No closes the dialog without
        // calling the callback, so terminated stays 0.
        Click(Assert.Single(view.VirtualDialogModels).Dialog, "No");
        await Until(() => view.VirtualDialogModels.Count == 0);
        Assert.Equal(0, terminated);
        stop.Command!.Execute(null);
        Click(view.VirtualDialogModels.Single().Dialog, "Yes");
        // Answering Yes calls the terminate callback exactly once.
        await Until(() => terminated == 1);

        state.RemoveState(process);
        state.RemoveState(indexing);
        // Once both states are removed, the active process falls back to AppState.Idle.
        Assert.Equal(AppState.Idle, state.ActiveProcess.State);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task VirtualDialogIsListedUntilItsWindowCloses()
    {
        var (container, view, window) = Start();
        var dialog = new FlexibleWindow { Title = "Dialog", Content = new TextBlock { Text = "Body" } };

        container.Resolve<IWindowService>().Show(dialog);
        var listed = Assert.Single(view.VirtualDialogModels);
        Assert.Same(dialog, listed.Dialog);
        // The delay and RunJobs let pending UI work run, showing that the dialog stays listed and
        // does not close on its own.
        await Task.Delay(100);
        Dispatcher.UIThread.RunJobs();
        Assert.Single(view.VirtualDialogModels);
        Assert.Contains(window.GetVisualDescendants().OfType<TextBlock>(), t => t.Text == "Body");

        // Closing through the listed model's Close command removes the dialog from the list, but
        // only asynchronously.
        listed.Close.Execute(null);
        await Until(() => view.VirtualDialogModels.Count == 0);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task NotificationButtonRunsTheCallersAction()
    {
        var (container, _, window) = Start();
        var ran = false;

        container.Resolve<IWindowService>().ShowNotification("Compiled", "Done", NotificationType.Success, "Show", () => ran = true);
        // The notification card appears asynchronously, so the test polls before it looks for the
        // card.
        await Until(() => window.GetVisualDescendants().OfType<CustomNotificationView>().Any());
        var card = window.GetVisualDescendants().OfType<CustomNotificationView>().Single();
        // The card's only button carries the caller's "Show" action.
        card.GetVisualDescendants().OfType<Button>().Single().Command!.Execute(null);

        Assert.True(ran);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public void AboutShowsTheRunningVersion()
    {
        var (_, view, _) = Start();

        RunMenu((MainWindowViewModel)view.DataContext!, "_Help", "_About");
        var about = Assert.IsType<AboutView>(view.VirtualDialogModels.Single().Dialog);
        Dispatcher.UIThread.RunJobs();

        // The version is cut to three parts. The About text may add "+..." after it, which the
        // second alternative below accepts.
        var version = typeof(App).Assembly.GetName().Version!.ToString(3);
        Assert.Contains(about.GetLogicalDescendants().OfType<TextBlock>(), t => t.Text == $"Version: {version}" || t.Text?.StartsWith($"Version: {version}+") == true);
        // The dialog must also show the running runtime version from Environment.Version.
        Assert.Contains(about.GetLogicalDescendants().OfType<TextBlock>(), t => t.Text?.Contains(Environment.Version.ToString()) == true);
    }
}
