/*
 * Code-behind for an Avalonia user control; the constructor only loads the layout defined in its
 * markup.
 */
using Avalonia.Controls;
#nullable disable
namespace SelvoTix.Core.Views.DockViews
{
  public partial class MainDocumentDockView : UserControl
  {
    public MainDocumentDockView() => this.InitializeComponent();
  }
}
