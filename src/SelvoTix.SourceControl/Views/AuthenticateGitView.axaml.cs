/*
 * Code-behind for a FlexibleWindow subclass whose constructor only loads its markup-defined
 * layout.
 */
using Avalonia.Controls;
using Avalonia.Data;
using SelvoTix.Essentials.Controls;
using Prism.Ioc;

namespace SelvoTix.SourceControl.Views;

using Avalonia.Markup.Xaml;
using SelvoTix.Essentials.Controls;

public partial class AuthenticateGitView : FlexibleWindow
{
    public AuthenticateGitView()
    {
        // Loads the paired markup, so named controls exist only after this call.
        InitializeComponent();
    }
}
