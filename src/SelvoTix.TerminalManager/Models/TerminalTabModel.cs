namespace SelvoTix.TerminalManager.Models;

/// <summary>A tab of the terminal tool and the shell it runs.</summary>
public class TerminalTabModel(string title, TerminalControl.TerminalControl terminal, Action<TerminalTabModel> close)
{
    public string Title { get; } = title;

    public TerminalControl.TerminalControl Terminal { get; } = terminal;

    /// <summary>Ends the shell and removes the tab.</summary>
    public void Close() => close(this);
}
