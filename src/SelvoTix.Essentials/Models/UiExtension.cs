using Avalonia.Controls;

namespace SelvoTix.Essentials.Models;

/// <summary>A control that a part adds to a named place of another part's view.</summary>
public class UiExtension(Func<object?, Control> create)
{
    /// <summary>Makes the control for the context of the place that shows it.</summary>
    public Control Instantiate(object? context) => create(context);
}
