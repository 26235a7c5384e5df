/*
 * Connects the view to its view model: each DataContext change replaces the search handler so
 * searches call the current view model's OnSearch, and opening the tree's context menu lets the
 * view model rebuild it.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Markup.Xaml;
using DynamicData.Binding;
using SelvoTix.Essentials.Controls;
using SelvoTix.LibraryExplorer.ViewModels;
using SelvoTix.ProjectExplorer.Views;

namespace SelvoTix.LibraryExplorer.Views;

public partial class LibraryExplorerView : UserControl
{
    /// <summary>
    /// Remembers the attached search handler so it can be removed later.
    /// </summary>
    private EventHandler<RoutedEventArgs>? _onSearch;

    public LibraryExplorerView()
    {
        InitializeComponent();
        
        this.WhenValueChanged(x => x.DataContext).Subscribe((x) =>
        {
            // Detaching first keeps a replaced view model from receiving further searches.
            if (_onSearch != null) RemoveHandler(SearchBox.SearchEvent, _onSearch);
            _onSearch = null;
            if (x is not LibraryExplorerViewModel vm) return;
            
            AddHandler(SearchBox.SearchEvent, _onSearch = (o, i) => vm.OnSearch(), RoutingStrategies.Bubble);
        });
        
        TreeViewContextMenu.Opening += (sender, args) =>
        {
            // Without a top level, the menu is not rebuilt.
            var topLevel = TopLevel.GetTopLevel(this);
            if (topLevel != null)
            {
                if (DataContext is LibraryExplorerViewModel vm)
                    vm.ConstructContextMenu(topLevel);
            }
        };
    }
}
