using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Media;

namespace SelvoTix.Essentials.Controls;

/// <summary>
/// Pans its child while <see cref="PanButton"/> is held and zooms it around the pointer with the wheel.
/// </summary>
public class CustomZoomBorder : Border
{
    public static readonly StyledProperty<MouseButton> PanButtonProperty =
        AvaloniaProperty.Register<CustomZoomBorder, MouseButton>(nameof(PanButton), MouseButton.Left);

    private Matrix _matrix = Matrix.Identity;
    private Point? _panFrom;

    public CustomZoomBorder() => Background = Brushes.Transparent;

    public MouseButton PanButton { get => GetValue(PanButtonProperty); set => SetValue(PanButtonProperty, value); }

    /// <summary>Drops all panning and zooming, so the child fits the border again.</summary>
    public void AutoFit() => Apply(Matrix.Identity);

    protected override void OnPointerWheelChanged(PointerWheelEventArgs e)
    {
        base.OnPointerWheelChanged(e);
        var at = e.GetPosition(this);
        var factor = e.Delta.Y > 0 ? 1.2 : 1 / 1.2;
        Apply(_matrix * Matrix.CreateTranslation(-at.X, -at.Y) * Matrix.CreateScale(factor, factor) *
              Matrix.CreateTranslation(at.X, at.Y));
        e.Handled = true;
    }

    protected override void OnPointerPressed(PointerPressedEventArgs e)
    {
        base.OnPointerPressed(e);
        var kind = e.GetCurrentPoint(this).Properties.PointerUpdateKind;
        if (kind.GetMouseButton() != PanButton) return;
        _panFrom = e.GetPosition(this);
        e.Pointer.Capture(this);
        e.Handled = true;
    }

    protected override void OnPointerMoved(PointerEventArgs e)
    {
        base.OnPointerMoved(e);
        if (_panFrom is not { } from) return;
        var at = e.GetPosition(this);
        _panFrom = at;
        Apply(_matrix * Matrix.CreateTranslation(at.X - from.X, at.Y - from.Y));
    }

    protected override void OnPointerReleased(PointerReleasedEventArgs e)
    {
        base.OnPointerReleased(e);
        if (_panFrom == null) return;
        _panFrom = null;
        e.Pointer.Capture(null);
    }

    private void Apply(Matrix matrix)
    {
        _matrix = matrix;
        if (Child == null) return;
        Child.RenderTransformOrigin = new RelativePoint(0, 0, RelativeUnit.Absolute);
        Child.RenderTransform = new MatrixTransform(matrix);
    }
}
