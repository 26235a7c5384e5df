/*
 * Avalonia user control whose content is built from its XAML markup.
 */
using Avalonia.Controls;

namespace SelvoTix.TerminalManager.Views;

public partial class TerminalManagerView : UserControl
{
    public TerminalManagerView()
    {
        // Builds the markup-defined content; must run before named controls are used.
        InitializeComponent();
    }
}
