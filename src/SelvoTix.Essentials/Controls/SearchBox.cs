using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.Shapes;
using Avalonia.Data;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.Media;

namespace SelvoTix.Essentials.Controls;

/// <summary>
/// A text box with a search button. Enter in the box and the button raise <see cref="SearchEvent"/>.
/// </summary>
public class SearchBox : UserControl
{
    public static readonly StyledProperty<string?> SearchTextProperty =
        AvaloniaProperty.Register<SearchBox, string?>(nameof(SearchText), defaultBindingMode: BindingMode.TwoWay);

    public static readonly StyledProperty<string?> LabelProperty =
        AvaloniaProperty.Register<SearchBox, string?>(nameof(Label), "Search...");

    public static readonly StyledProperty<bool> SearchButtonVisibleProperty =
        AvaloniaProperty.Register<SearchBox, bool>(nameof(SearchButtonVisible), true);

    public static readonly RoutedEvent<RoutedEventArgs> SearchEvent =
        RoutedEvent.Register<SearchBox, RoutedEventArgs>(nameof(Search), RoutingStrategies.Bubble);

    public SearchBox()
    {
        var box = new TextBox { BorderThickness = new Thickness(0), Background = Brushes.Transparent };
        box.Bind(TextBox.TextProperty, new Binding(nameof(SearchText)) { Source = this, Mode = BindingMode.TwoWay });
        box.Bind(TextBox.WatermarkProperty, this.GetObservable(LabelProperty));
        box.KeyDown += (_, e) =>
        {
            if (e.Key == Key.Enter) RaiseEvent(new RoutedEventArgs(SearchEvent));
        };
        var button = new Button
        {
            Background = Brushes.Transparent,
            Padding = new Thickness(4, 0),
            Content = new Avalonia.Controls.Shapes.Path
            {
                Data = Geometry.Parse("M6,1 A5,5 0 1 1 5.99,1 M9.5,9.5 L14,14"),
                StrokeThickness = 1.5,
                [!Shape.StrokeProperty] = this[!ForegroundProperty]
            }
        };
        button.Bind(IsVisibleProperty, this.GetObservable(SearchButtonVisibleProperty));
        button.Click += (_, _) => RaiseEvent(new RoutedEventArgs(SearchEvent));
        DockPanel.SetDock(button, Avalonia.Controls.Dock.Right);
        Content = new DockPanel { Children = { button, box } };
    }

    public string? SearchText { get => GetValue(SearchTextProperty); set => SetValue(SearchTextProperty, value); }

    public string? Label { get => GetValue(LabelProperty); set => SetValue(LabelProperty, value); }

    public bool SearchButtonVisible
    {
        get => GetValue(SearchButtonVisibleProperty);
        set => SetValue(SearchButtonVisibleProperty, value);
    }

    public event EventHandler<RoutedEventArgs> Search
    {
        add => AddHandler(SearchEvent, value);
        remove => RemoveHandler(SearchEvent, value);
    }
}
