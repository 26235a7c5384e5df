// Stand-in for Markdown.Avalonia's MarkdownScrollViewer (the served version needs Avalonia 12):
// shows the Markdown text as it is, wrapped and selectable, without rendering it.
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media;

namespace Markdown.Avalonia;

public class MarkdownScrollViewer : ScrollViewer
{
    public static readonly StyledProperty<string?> MarkdownProperty =
        AvaloniaProperty.Register<MarkdownScrollViewer, string?>(nameof(Markdown));

    private readonly SelectableTextBlock _text = new() { TextWrapping = TextWrapping.Wrap };

    public MarkdownScrollViewer()
    {
        Content = _text;
        _text.Bind(TextBlock.TextProperty, this.GetObservable(MarkdownProperty));
    }

    protected override Type StyleKeyOverride => typeof(ScrollViewer);

    public string? Markdown
    {
        get => GetValue(MarkdownProperty);
        set => SetValue(MarkdownProperty, value);
    }
}
