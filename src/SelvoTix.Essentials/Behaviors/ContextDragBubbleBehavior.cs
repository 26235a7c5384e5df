using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Xaml.Interactions.DragAndDrop;
using Avalonia.Xaml.Interactivity;

namespace SelvoTix.Essentials.Behaviors;

/// <summary>
/// Starts a drag carrying <see cref="Context"/> for a context drop behavior, also from controls such as
/// buttons that handle the pointer themselves.
/// </summary>
public class ContextDragBubbleBehavior : Behavior<Control>
{
    public static readonly StyledProperty<object?> ContextProperty =
        AvaloniaProperty.Register<ContextDragBubbleBehavior, object?>(nameof(Context));

    private PointerPressedEventArgs? _pressed;

    public object? Context { get => GetValue(ContextProperty); set => SetValue(ContextProperty, value); }

    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject?.AddHandler(InputElement.PointerPressedEvent, OnPressed, RoutingStrategies.Tunnel | RoutingStrategies.Bubble, true);
        AssociatedObject?.AddHandler(InputElement.PointerMovedEvent, OnMoved, RoutingStrategies.Tunnel | RoutingStrategies.Bubble, true);
        AssociatedObject?.AddHandler(InputElement.PointerReleasedEvent, OnReleased, RoutingStrategies.Tunnel | RoutingStrategies.Bubble, true);
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();
        AssociatedObject?.RemoveHandler(InputElement.PointerPressedEvent, OnPressed);
        AssociatedObject?.RemoveHandler(InputElement.PointerMovedEvent, OnMoved);
        AssociatedObject?.RemoveHandler(InputElement.PointerReleasedEvent, OnReleased);
    }

    private void OnPressed(object? sender, PointerPressedEventArgs e)
    {
        if (e.GetCurrentPoint(AssociatedObject).Properties.IsLeftButtonPressed) _pressed = e;
    }

    private void OnReleased(object? sender, PointerReleasedEventArgs e) => _pressed = null;

    private async void OnMoved(object? sender, PointerEventArgs e)
    {
        if (_pressed is not { } pressed) return;
        var moved = pressed.GetPosition(null) - e.GetPosition(null);
        if (Math.Abs(moved.X) < 3 && Math.Abs(moved.Y) < 3) return;
        _pressed = null;
        var data = new DataObject();
        data.Set(ContextDropBehaviorBase.DataFormat, Context!);
        await DragDrop.DoDragDrop(pressed, data, DragDropEffects.Move);
    }
}
