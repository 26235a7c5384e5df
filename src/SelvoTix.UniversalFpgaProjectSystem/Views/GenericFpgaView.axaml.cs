/*
 * Code-behind for an Avalonia user control whose constructor only loads the control's markup.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Threading;
using CommunityToolkit.Mvvm.Messaging;
using SelvoTix.Essentials.Helpers;
using SelvoTix.Essentials.Models;
using SelvoTix.Essentials.Services;
using SelvoTix.UniversalFpgaProjectSystem.ViewModels;

namespace SelvoTix.UniversalFpgaProjectSystem.Views
{
    public partial class GenericFpgaView : UserControl
    {
        public GenericFpgaView()
        {
            // Builds the child controls declared in the paired .axaml file, so named children
            // exist only after this call.
            InitializeComponent();
        }
    }
}
