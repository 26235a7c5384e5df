/*
 * Backs an Avalonia user control whose constructor does nothing but load the paired XAML markup.
 */
using Avalonia;
using Avalonia.Controls;
using Avalonia.Markup.Xaml;
using Avalonia.Xaml.Interactions.Core;
using Avalonia.Xaml.Interactions.Custom;
using Avalonia.Data;
using Avalonia.Media;
using Avalonia.Media.Immutable;
using SelvoTix.Essentials.Behaviors;
using SelvoTix.Essentials.Controls;
using SelvoTix.UniversalFpgaProjectSystem.ViewModels;

namespace SelvoTix.UniversalFpgaProjectSystem.Views;

public partial class GenericExtensionView : UserControl
{
    public GenericExtensionView()
    {
        // InitializeComponent builds the controls declared in the markup, so it must run before
        // any code uses named elements.
        InitializeComponent();
    }
}
