/*
 * Keeps every registered command in one observable list, in registration order; duplicates are
 * kept as given.
 */
using System.Collections.ObjectModel;
using SelvoTix.Essentials.Models;
using SelvoTix.Essentials.Services;

namespace SelvoTix.ApplicationCommands.Services;

public class ApplicationCommandService : IApplicationCommandService
{
    public ObservableCollection<ApplicationCommand> ApplicationCommands { get; } = [];

    public void RegisterCommand(ApplicationCommand command) => ApplicationCommands.Add(command);
}
