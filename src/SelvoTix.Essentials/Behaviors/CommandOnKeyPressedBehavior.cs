using System.Windows.Input;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Xaml.Interactivity;

namespace SelvoTix.Essentials.Behaviors;

/// <summary>A behavior that runs <see cref="Command"/> with <see cref="CommandParameter"/> on an event of its control.</summary>
public abstract class CommandBehaviorBase : Behavior<Control>
{
    public static readonly StyledProperty<ICommand?> CommandProperty =
        AvaloniaProperty.Register<CommandBehaviorBase, ICommand?>(nameof(Command));

    public static readonly StyledProperty<object?> CommandParameterProperty =
        AvaloniaProperty.Register<CommandBehaviorBase, object?>(nameof(CommandParameter));

    public ICommand? Command { get => GetValue(CommandProperty); set => SetValue(CommandProperty, value); }

    public object? CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
}

/// <summary>
/// Runs <see cref="CommandBehaviorBase.Command"/> when a key event that <see cref="Matches"/> reaches the control; the
/// event is then handled.
/// </summary>
public abstract class CommandOnKeyBehaviorBase : CommandBehaviorBase
{
    public bool HandledEventsToo { get; set; }

    public RoutingStrategies Routes { get; set; } = RoutingStrategies.Bubble;

    protected abstract bool Matches(KeyEventArgs e);

    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject?.AddHandler(InputElement.KeyDownEvent, OnKeyDown, Routes, HandledEventsToo);
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();
        AssociatedObject?.RemoveHandler(InputElement.KeyDownEvent, OnKeyDown);
    }

    private void OnKeyDown(object? sender, KeyEventArgs e)
    {
        if (Command == null || !Matches(e)) return;
        e.Handled = true;
        if (Command.CanExecute(CommandParameter)) Command.Execute(CommandParameter);
    }
}

public class CommandOnKeyPressedBehavior : CommandOnKeyBehaviorBase
{
    public Key TriggerKey { get; set; }

    protected override bool Matches(KeyEventArgs e) => e.Key == TriggerKey;
}

public class CommandOnGesturePressedBehavior : CommandOnKeyBehaviorBase
{
    public static readonly StyledProperty<KeyGesture?> TriggerGestureProperty =
        AvaloniaProperty.Register<CommandOnGesturePressedBehavior, KeyGesture?>(nameof(TriggerGesture));

    public KeyGesture? TriggerGesture { get => GetValue(TriggerGestureProperty); set => SetValue(TriggerGestureProperty, value); }

    protected override bool Matches(KeyEventArgs e) => TriggerGesture?.Matches(e) == true;
}

/// <summary>Runs its command on the platform's copy keys.</summary>
public class CommandOnCopyBehavior : CommandOnGesturePressedBehavior
{
    public CommandOnCopyBehavior() => TriggerGesture = new KeyGesture(Key.C, CommandModifier);

    internal static KeyModifiers CommandModifier => OperatingSystem.IsMacOS() ? KeyModifiers.Meta : KeyModifiers.Control;
}

/// <summary>Runs its command on the platform's paste keys.</summary>
public class CommandOnPasteBehavior : CommandOnGesturePressedBehavior
{
    public CommandOnPasteBehavior() => TriggerGesture = new KeyGesture(Key.V, CommandOnCopyBehavior.CommandModifier);
}
