/*
 * Avalonia user control whose constructor only loads its markup layout through
 * InitializeComponent.
 */
using Avalonia.Controls;
#nullable disable
namespace SelvoTix.Core.Views.DockViews
{
  public partial class WelcomeScreenView : UserControl
  {
    public WelcomeScreenView() => this.InitializeComponent();
  }
}
