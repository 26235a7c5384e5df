using SelvoTix.Essentials.Models;

namespace SelvoTix.ApplicationCommands.Models;

public class CommandManagerItemModel(ApplicationCommand command)
{
    public ApplicationCommand Command { get; } = command;

    /// <summary>Whether the command can run now; the palette shows it disabled otherwise.</summary>
    public bool IsEnabled { get; } = command.CanExecute(null);
}
