/*
 * Pin planner window that keeps the selected row visible in both the pin grid and the node grid,
 * scrolling each grid to its new selection whenever that selection changes.
 */
using SelvoTix.Essentials.Controls;
using SelvoTix.Essentials.Helpers;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Layout;
using Avalonia.ReactiveUI;
using Avalonia.Threading;
using SelvoTix.UniversalFpgaProjectSystem.ViewModels;
using DynamicData.Binding;

namespace SelvoTix.UniversalFpgaProjectSystem.Views
{
    public partial class UniversalFpgaProjectPinPlannerView : FlexibleWindow
    {
        public UniversalFpgaProjectPinPlannerView()
        {
            // Must run first, because it loads the markup and assigns the named grids and controls
            // used below, which would otherwise still be null.
            InitializeComponent();
            
            VisiblePinDataGrid.SelectionChanged += delegate
            {
                // A cleared selection leaves SelectedItem null, so no scroll is attempted; passing
                // no column targets only the row.
                if (VisiblePinDataGrid.SelectedItem is not null) VisiblePinDataGrid.ScrollIntoView(VisiblePinDataGrid.SelectedItem, null);
            };
            
            VisibleNodeDataGrid.SelectionChanged += delegate
            {
                // Same handling for the node grid, so each grid follows only its own selection.
                if (VisibleNodeDataGrid.SelectedItem is not null) VisibleNodeDataGrid.ScrollIntoView(VisibleNodeDataGrid.SelectedItem, null);
            };
            
            ZoomContentControl.WhenValueChanged(x => x.Content).Subscribe(x =>
            {
                Dispatcher.UIThread.Post(() =>
                {
                });
            });
        }
    }
}
