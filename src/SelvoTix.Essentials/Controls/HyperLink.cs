using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Media;

namespace SelvoTix.Essentials.Controls;

/// <summary>An underlined label that opens <see cref="Url"/> in the browser when clicked.</summary>
public class HyperLink : UserControl
{
    public static readonly StyledProperty<string?> LabelProperty =
        AvaloniaProperty.Register<HyperLink, string?>(nameof(Label));

    public static readonly StyledProperty<string?> UrlProperty =
        AvaloniaProperty.Register<HyperLink, string?>(nameof(Url));

    public HyperLink()
    {
        Cursor = new Cursor(StandardCursorType.Hand);
        var text = new TextBlock { TextDecorations = TextDecorations.Underline };
        text.Bind(TextBlock.TextProperty, this.GetObservable(LabelProperty));
        Content = text;
        PointerPressed += (_, _) =>
        {
            if (Uri.TryCreate(Url, UriKind.Absolute, out var uri)) TopLevel.GetTopLevel(this)?.Launcher.LaunchUriAsync(uri);
        };
    }

    public string? Label { get => GetValue(LabelProperty); set => SetValue(LabelProperty, value); }

    public string? Url { get => GetValue(UrlProperty); set => SetValue(UrlProperty, value); }
}
