/*
 * Keeps the terminal tabs. NewTerminal starts a shell in the active project's folder, or in the
 * user's home folder when no project is active, and selects the new tab. A tab leaves the list
 * when its shell exits on its own or when Close kills it.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using SelvoTix.Essentials.Services;
using SelvoTix.Essentials.ViewModels;
using SelvoTix.TerminalManager.Models;

namespace SelvoTix.TerminalManager.ViewModels;

/// <summary>Tabs of terminals, each running the user's shell in the active project's folder or the home folder.</summary>
public partial class TerminalManagerViewModel(IProjectExplorerService projectExplorerService) : ExtendedTool("TerminalManager", "Terminal")
{
    private int _opened;

    [ObservableProperty] private TerminalTabModel? _selectedTerminal;

    public ObservableCollection<TerminalTabModel> Terminals { get; } = [];

    public void NewTerminal()
    {
        // On Windows cmd.exe is used; elsewhere the SHELL variable, falling back to /bin/sh when
        // it is unset.
        var shell = OperatingSystem.IsWindows() ? "cmd.exe" : Environment.GetEnvironmentVariable("SHELL") ?? "/bin/sh";
        var folder = projectExplorerService.ActiveProject?.FullPath ?? Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
        var terminal = new TerminalControl.TerminalControl(shell, folder);
        // The counter never goes down, so titles stay unique after tabs close: with three opened
        // and Terminal 2 closed, the next is Terminal 4.
        var tab = new TerminalTabModel($"Terminal {++_opened}", terminal, Close);
        terminal.Exited += (_, _) => Terminals.Remove(tab);
        Terminals.Add(tab);
        SelectedTerminal = tab;
    }

    private void Close(TerminalTabModel tab)
    {
        // Should Exited also fire after Kill, its Remove finds no tab and returns false.
        tab.Terminal.Kill();
        Terminals.Remove(tab);
    }
}
