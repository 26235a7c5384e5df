using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Xaml.Interactivity;

namespace SelvoTix.Essentials.Behaviors;

/// <summary>Up and Down in the associated input (a search box) move the selection of a list.</summary>
public abstract class NavigationBehaviorBase : Behavior<Control>
{
    protected abstract int Count { get; }

    protected abstract int SelectedIndex { get; set; }

    protected override void OnAttached()
    {
        base.OnAttached();
        AssociatedObject?.AddHandler(InputElement.KeyDownEvent, OnKeyDown, RoutingStrategies.Tunnel);
    }

    protected override void OnDetaching()
    {
        base.OnDetaching();
        AssociatedObject?.RemoveHandler(InputElement.KeyDownEvent, OnKeyDown);
    }

    private void OnKeyDown(object? sender, KeyEventArgs e)
    {
        var step = e.Key switch { Key.Up => -1, Key.Down => 1, _ => 0 };
        if (step == 0 || Count == 0) return;
        SelectedIndex = Math.Clamp(SelectedIndex + step, 0, Count - 1);
        e.Handled = true;
    }
}

public class DataGridNavigationBehavior : NavigationBehaviorBase
{
    public static readonly StyledProperty<DataGrid?> AssociatedDataGridProperty =
        AvaloniaProperty.Register<DataGridNavigationBehavior, DataGrid?>(nameof(AssociatedDataGrid));

    public DataGrid? AssociatedDataGrid { get => GetValue(AssociatedDataGridProperty); set => SetValue(AssociatedDataGridProperty, value); }

    protected override int Count => AssociatedDataGrid?.ItemsSource?.Cast<object>().Count() ?? 0;

    protected override int SelectedIndex
    {
        get => AssociatedDataGrid!.SelectedIndex;
        set => AssociatedDataGrid!.SelectedIndex = value;
    }
}

public class ListBoxNavigationBehavior : NavigationBehaviorBase
{
    public static readonly StyledProperty<ListBox?> AssociatedListBoxProperty =
        AvaloniaProperty.Register<ListBoxNavigationBehavior, ListBox?>(nameof(AssociatedListBox));

    public ListBox? AssociatedListBox { get => GetValue(AssociatedListBoxProperty); set => SetValue(AssociatedListBoxProperty, value); }

    protected override int Count => AssociatedListBox?.ItemCount ?? 0;

    protected override int SelectedIndex
    {
        get => AssociatedListBox!.SelectedIndex;
        set
        {
            AssociatedListBox!.SelectedIndex = value;
            AssociatedListBox.ScrollIntoView(value);
        }
    }
}
