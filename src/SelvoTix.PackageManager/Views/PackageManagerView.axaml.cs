/*
 * Code-behind for a FlexibleWindow whose layout comes from its XAML markup.
 */
using Avalonia;
using SelvoTix.Essentials.Controls;
using SelvoTix.PackageManager.ViewModels;
using Prism.Mvvm;

namespace SelvoTix.PackageManager.Views;

public partial class PackageManagerView : FlexibleWindow
{
    public PackageManagerView()
    {
        // Builds the controls declared in the XAML; they don't exist before this call.
        InitializeComponent();
    }
}
