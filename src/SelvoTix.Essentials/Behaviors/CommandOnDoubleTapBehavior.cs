using Avalonia.Input;

namespace SelvoTix.Essentials.Behaviors;

public class CommandOnDoubleTapBehavior : CommandBehaviorBase
{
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
