using System.Windows.Input;
using Avalonia.Input;
using Avalonia.Media;

namespace SelvoTix.Essentials.Models;

/// <summary>An action of the app, run by name from the command palette or by its gesture.</summary>
public class ApplicationCommand(string name, ICommand command, KeyGesture? activeGesture = null) : ICommand
{
    public string Name { get; } = name;

    public IImage? Icon { get; init; }

    public KeyGesture? ActiveGesture { get; } = activeGesture;

    public event EventHandler? CanExecuteChanged
    {
        add => command.CanExecuteChanged += value;
        remove => command.CanExecuteChanged -= value;
    }

    public bool CanExecute(object? parameter) => command.CanExecute(parameter);

    public void Execute(object? parameter) => command.Execute(parameter);
}
