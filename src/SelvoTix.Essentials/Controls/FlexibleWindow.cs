using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace SelvoTix.Essentials.Controls;

/// <summary>
/// Content of a window together with the settings of the window that shows it. The window service
/// puts it into an <see cref="AdvancedWindow"/>, or into the main view where the app has a single view.
/// </summary>
public class FlexibleWindow : UserControl
{
    public static readonly StyledProperty<string?> TitleProperty =
        AvaloniaProperty.Register<FlexibleWindow, string?>(nameof(Title));

    public static readonly StyledProperty<string?> IconProperty =
        AvaloniaProperty.Register<FlexibleWindow, string?>(nameof(Icon));

    public static readonly StyledProperty<IImage?> CustomIconProperty =
        AvaloniaProperty.Register<FlexibleWindow, IImage?>(nameof(CustomIcon));

    public static readonly StyledProperty<double> PrefWidthProperty =
        AvaloniaProperty.Register<FlexibleWindow, double>(nameof(PrefWidth), double.NaN);

    public static readonly StyledProperty<double> PrefHeightProperty =
        AvaloniaProperty.Register<FlexibleWindow, double>(nameof(PrefHeight), double.NaN);

    public static readonly StyledProperty<SizeToContent> SizeToContentProperty =
        AvaloniaProperty.Register<FlexibleWindow, SizeToContent>(nameof(SizeToContent));

    public static readonly StyledProperty<WindowStartupLocation> WindowStartupLocationProperty =
        AvaloniaProperty.Register<FlexibleWindow, WindowStartupLocation>(nameof(WindowStartupLocation));

    public static readonly StyledProperty<bool> ShowTitleProperty =
        AvaloniaProperty.Register<FlexibleWindow, bool>(nameof(ShowTitle), true);

    public static readonly StyledProperty<SystemDecorations> SystemDecorationsProperty =
        AvaloniaProperty.Register<FlexibleWindow, SystemDecorations>(nameof(SystemDecorations), SystemDecorations.Full);

    public static readonly StyledProperty<bool> ExtendClientAreaToDecorationsHintProperty =
        AvaloniaProperty.Register<FlexibleWindow, bool>(nameof(ExtendClientAreaToDecorationsHint));

    public static readonly StyledProperty<bool> CanResizeProperty =
        AvaloniaProperty.Register<FlexibleWindow, bool>(nameof(CanResize), true);

    public static readonly StyledProperty<bool> CloseOnDeactivatedProperty =
        AvaloniaProperty.Register<FlexibleWindow, bool>(nameof(CloseOnDeactivated));

    public static readonly StyledProperty<IBrush?> WindowBackgroundProperty =
        AvaloniaProperty.Register<FlexibleWindow, IBrush?>(nameof(WindowBackground));

    public string? Title { get => GetValue(TitleProperty); set => SetValue(TitleProperty, value); }

    /// <summary>File path or avares URI of the window icon.</summary>
    public string? Icon { get => GetValue(IconProperty); set => SetValue(IconProperty, value); }

    public IImage? CustomIcon { get => GetValue(CustomIconProperty); set => SetValue(CustomIconProperty, value); }

    public double PrefWidth { get => GetValue(PrefWidthProperty); set => SetValue(PrefWidthProperty, value); }

    public double PrefHeight { get => GetValue(PrefHeightProperty); set => SetValue(PrefHeightProperty, value); }

    public SizeToContent SizeToContent { get => GetValue(SizeToContentProperty); set => SetValue(SizeToContentProperty, value); }

    public WindowStartupLocation WindowStartupLocation
    {
        get => GetValue(WindowStartupLocationProperty);
        set => SetValue(WindowStartupLocationProperty, value);
    }

    public bool ShowTitle { get => GetValue(ShowTitleProperty); set => SetValue(ShowTitleProperty, value); }

    public SystemDecorations SystemDecorations
    {
        get => GetValue(SystemDecorationsProperty);
        set => SetValue(SystemDecorationsProperty, value);
    }

    public bool ExtendClientAreaToDecorationsHint
    {
        get => GetValue(ExtendClientAreaToDecorationsHintProperty);
        set => SetValue(ExtendClientAreaToDecorationsHintProperty, value);
    }

    public bool CanResize { get => GetValue(CanResizeProperty); set => SetValue(CanResizeProperty, value); }

    public bool CloseOnDeactivated
    {
        get => GetValue(CloseOnDeactivatedProperty);
        set => SetValue(CloseOnDeactivatedProperty, value);
    }

    public IBrush? WindowBackground { get => GetValue(WindowBackgroundProperty); set => SetValue(WindowBackgroundProperty, value); }

    /// <summary>The window that shows this content; null while it is shown inside the main view.</summary>
    public AdvancedWindow? Host { get; internal set; }

    public event EventHandler? Closed;

    /// <summary>Called once the host window is open and placed.</summary>
    protected internal virtual void AttachedToHost()
    {
    }

    public void Close()
    {
        if (Host != null) Host.Close();
        else OnClosed();
    }

    internal void OnClosed() => Closed?.Invoke(this, EventArgs.Empty);
}
