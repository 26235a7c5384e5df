/*
 * Connects the control's search box and list to its view model: a search event calls Filter, and a
 * double-tap in the list calls GoToErrorAsync.
 */
using Avalonia.Controls;
using Avalonia.Interactivity;
using SelvoTix.ErrorList.ViewModels;

namespace SelvoTix.ErrorList.Views;

public partial class ErrorListView : UserControl
{
    public ErrorListView()
    {
        InitializeComponent();
        SearchErrors.Search += (o, i) => (DataContext as ErrorListViewModel)?.Filter();
            
        // Bubble routing lets double-taps on items inside the list reach this handler.
        ErrorList.AddHandler(DoubleTappedEvent, Open_Error, RoutingStrategies.Bubble);
    }
    
    private void Open_Error(object? sender, RoutedEventArgs e)
    {
        if (DataContext is ErrorListViewModel vm) vm.GoToErrorAsync();
    }
}
