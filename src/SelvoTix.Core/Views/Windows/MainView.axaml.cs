/*
 * Shows each FlexibleWindow as an in-view dialog model, kept in a list until the window closes.
 */
using System.Collections.ObjectModel;
using Avalonia.Controls;
using SelvoTix.Core.Launcher;
using SelvoTix.Core.Models;
using SelvoTix.Essentials.Controls;
using SelvoTix.Essentials.ViewModels;
using SelvoTix.Essentials.Services;
using System.Threading.Tasks;
using System.Reactive.Linq;
namespace SelvoTix.Core.Views.Windows;

public partial class MainView : UserControl
{
    /// <summary>
    /// One entry per open dialog; adding or removing one raises collection change notifications.
    /// </summary>
    public ObservableCollection<VirtualDialogModel> VirtualDialogModels { get; } = new();
    
    public MainView()
    {
        InitializeComponent();
    }

    public async Task ShowVirtualDialogAsync(FlexibleWindow window)
    {
        var dialog = new VirtualDialogModel(window);
        
        VirtualDialogModels.Add(dialog);
        
        // Take(1) completes the sequence after the first Closed event, letting the await finish.
        await Observable.FromEventPattern(
                x => window.Closed += x,
                x => window.Closed -= x)
            .Take(1);

        // Removal happens only after that close.
        VirtualDialogModels.Remove(dialog);
        
    }
}
