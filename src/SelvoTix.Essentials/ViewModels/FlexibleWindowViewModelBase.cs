using CommunityToolkit.Mvvm.ComponentModel;
using SelvoTix.Essentials.Controls;

namespace SelvoTix.Essentials.ViewModels;

/// <summary>
/// The view model of a <see cref="FlexibleWindow"/>, whose buttons pass the window to its commands; the
/// parameter is an object, as reflection bindings of methods take no other.
/// </summary>
public class FlexibleWindowViewModelBase : ObservableObject
{
    public void Close(object? window) => (window as FlexibleWindow)?.Close();
}
