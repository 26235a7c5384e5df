using Avalonia;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Interactivity;

namespace SelvoTix.Essentials.Controls;

/// <summary>
/// A text that turns into an edit box on <see cref="StartEdit"/>. Enter or leaving the box commits the
/// edit and calls <see cref="RenameAction"/> with the new text; Escape drops it.
/// </summary>
public class RenamingTextBox : TextBox
{
    public static readonly StyledProperty<Action<string>?> RenameActionProperty =
        AvaloniaProperty.Register<RenamingTextBox, Action<string>?>(nameof(RenameAction));

    private string? _original;

    public RenamingTextBox() => Classes.Add("Renaming");

    protected override Type StyleKeyOverride => typeof(TextBox);

    public Action<string>? RenameAction { get => GetValue(RenameActionProperty); set => SetValue(RenameActionProperty, value); }

    public void StartEdit()
    {
        _original = Text;
        IsEnabled = true;
        Focus();
        SelectAll();
    }

    protected override void OnKeyDown(KeyEventArgs e)
    {
        if (_original != null && e.Key is Key.Enter or Key.Escape)
        {
            EndEdit(e.Key == Key.Enter);
            e.Handled = true;
            return;
        }
        base.OnKeyDown(e);
    }

    protected override void OnLostFocus(RoutedEventArgs e)
    {
        base.OnLostFocus(e);
        if (_original != null) EndEdit(true);
    }

    private void EndEdit(bool commit)
    {
        var original = _original!;
        var text = Text;
        _original = null;
        IsEnabled = false;
        SetCurrentValue(TextProperty, original);
        if (commit && text != original) RenameAction?.Invoke(text ?? "");
    }
}
