/*
 * Builds the palette's two tabs and lets Ctrl+Tab cycle between them. "Actions" holds the
 * registered commands. "Files" holds every project file, each wrapped as a command that opens it
 * in the dock. Both lists are taken once, at construction, so projects or commands added later
 * appear only in a new palette.
 */
using Avalonia.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SelvoTix.ApplicationCommands.Tabs;
using SelvoTix.Essentials.Models;
using SelvoTix.Essentials.Services;
using SelvoTix.Essentials.ViewModels;

namespace SelvoTix.ApplicationCommands.ViewModels;

/// <summary>The command palette: the app's actions and the files of the open projects, run by name.</summary>
public partial class CommandManagerViewModel : FlexibleWindowViewModelBase
{
    [ObservableProperty] private CommandManagerTabBase _selectedTab;

    public CommandManagerViewModel(IApplicationCommandService commandService, IProjectExplorerService projectExplorerService,
        IDockService dockService)
    {
        // Both tabs show the same hint, built from the gesture, so changing the gesture also
        // updates the text.
        var hint = $"{ChangeTabGesture}: next tab";
        // Files come from each project's descendants, so files in nested folders are included. A
        // file's command opens it by its full path.
        Tabs =
        [
            new CommandManagerTabBase("Actions", hint, commandService.ApplicationCommands),
            new CommandManagerTabBase("Files", hint, projectExplorerService.Projects.SelectMany(p => p.Descendants()).OfType<IProjectFile>()
                .Select(f => new ApplicationCommand(f.Header, new AsyncRelayCommand(() => dockService.OpenFileAsync(f.FullPath)))))
        ];
        _selectedTab = Tabs[0];
        // Wraps around: with two tabs, index 1 plus 1 modulo 2 gives 0, back to "Actions".
        ChangeTabCommand = new RelayCommand(() => SelectedTab = Tabs[(Tabs.IndexOf(SelectedTab) + 1) % Tabs.Count]);
    }

    public KeyGesture ChangeTabGesture { get; } = new(Key.Tab, KeyModifiers.Control);

    public RelayCommand ChangeTabCommand { get; }

    public List<CommandManagerTabBase> Tabs { get; }

    /// <summary>Runs the selected item, when it can run now, and closes the palette.</summary>
    public void ExecuteSelection(object? window)
    {
        // A disabled item or an empty selection does nothing and leaves the palette open.
        if (SelectedTab.SelectedItem is not { IsEnabled: true } item) return;
        // The palette closes before the command runs.
        Close(window);
        item.Command.Execute(null);
    }
}
