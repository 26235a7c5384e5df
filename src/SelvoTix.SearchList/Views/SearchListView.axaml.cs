/*
 * User control that closes its hosting window when Enter is pressed.
 */
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Threading;

namespace SelvoTix.SearchList.Views;

public partial class SearchListView : UserControl
{
    public SearchListView()
    {
        InitializeComponent();

        KeyDown += (_, args) =>
        {
            // Outside a Window root the cast yields null, so nothing closes.
            if (args.Key == Key.Enter) (VisualRoot as Window)?.Close();
        };
    }
}
