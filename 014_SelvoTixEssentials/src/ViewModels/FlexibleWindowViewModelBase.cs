using CommunityToolkit.Mvvm.ComponentModel;
using SelvoTix.Essentials.Controls;

namespace SelvoTix.Essentials.ViewModels;

/// <summary>The view model of a <see cref="FlexibleWindow"/>, whose buttons pass the window to its commands.</summary>
public class FlexibleWindowViewModelBase : ObservableObject
{
    public void Close(FlexibleWindow window) => window.Close();
}
