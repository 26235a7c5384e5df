/*
 * Avalonia user control whose content comes entirely from the XAML markup that goes with it.
 */
using Avalonia.Controls;
using Avalonia.Markup.Xaml;

namespace SelvoTix.ProjectExplorer.Views;

public partial class ProjectExplorerMainWindowToolBarExtension : UserControl
{
    public ProjectExplorerMainWindowToolBarExtension()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Fills this instance with the controls declared in the XAML markup for this type.
    /// </summary>
    private void InitializeComponent()
    {
        AvaloniaXamlLoader.Load(this);
    }
}
