using System.Windows.Input;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Xaml.Interactivity;

namespace SelvoTix.Essentials.Behaviors;

public class CommandOnDoubleTapBehavior : Behavior<Control>
{
    public static readonly StyledProperty<ICommand?> CommandProperty =
        AvaloniaProperty.Register<CommandOnDoubleTapBehavior, ICommand?>(nameof(Command));

    public static readonly StyledProperty<object?> CommandParameterProperty =
        AvaloniaProperty.Register<CommandOnDoubleTapBehavior, object?>(nameof(CommandParameter));

    public ICommand? Command { get => GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

    public object? CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }

    protected override void OnAttached()
    {
        base.OnAttached();
        if (AssociatedObject != null) AssociatedObject.DoubleTapped += OnDoubleTapped;
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();
        if (AssociatedObject != null) AssociatedObject.DoubleTapped -= OnDoubleTapped;
    }

    private void OnDoubleTapped(object? sender, TappedEventArgs e)
    {
        if (Command?.CanExecute(CommandParameter) != true) return;
        Command.Execute(CommandParameter);
        e.Handled = true;
    }
}
