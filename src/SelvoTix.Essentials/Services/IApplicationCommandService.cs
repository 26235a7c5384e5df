using System.Collections.ObjectModel;
using SelvoTix.Essentials.Models;

namespace SelvoTix.Essentials.Services;

public interface IApplicationCommandService
{
    /// <summary>
    /// Observable, so views bound to it see commands registered at any later time.
    /// </summary>
    ObservableCollection<ApplicationCommand> ApplicationCommands { get; }

    void RegisterCommand(ApplicationCommand command);
}
