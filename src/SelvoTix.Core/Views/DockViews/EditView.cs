using Avalonia.Controls;
using SelvoTix.Core.ViewModels.DockViews;

namespace SelvoTix.Core.Views.DockViews;

/// <summary>Shows the text editor of an <see cref="EditViewModel"/>.</summary>
public class EditView : UserControl
{
    protected override void OnDataContextChanged(EventArgs e)
    {
        base.OnDataContextChanged(e);
        Content = (DataContext as EditViewModel)?.Editor;
    }
}
