/*
 * Connects the control's search events and tree context menu to a ProjectExplorerViewModel
 * DataContext. Each DataContext change unhooks the previous search handler and, for a matching
 * view model, hooks one that calls its OnSearch.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Avalonia.Controls;
using Avalonia.Interactivity;
using Avalonia.Xaml.Interactivity;
using DynamicData.Binding;
using SelvoTix.Essentials.Behaviors;
using SelvoTix.Essentials.Controls;
using SelvoTix.Essentials.ViewModels;
using SelvoTix.ProjectExplorer.Behaviors;
using SelvoTix.ProjectExplorer.ViewModels;

namespace SelvoTix.ProjectExplorer.Views;

public partial class ProjectExplorerView : UserControl
{
    /// <summary>
    /// Kept so the handler can be removed on the next DataContext change; null while none is
    /// attached.
    /// </summary>
    private EventHandler<RoutedEventArgs>? _onSearch;

    public ProjectExplorerView()
    {
        InitializeComponent();

        this.WhenValueChanged(x => x.DataContext).Subscribe(x =>
        {
            // Removing first keeps at most one handler, so searches never reach an old view model.
            if (_onSearch != null) RemoveHandler(SearchBox.SearchEvent, _onSearch);
            _onSearch = null;
            if (x is not ProjectExplorerViewModel vm) return;

            AddHandler(SearchBox.SearchEvent, _onSearch = (o, _) => vm.OnSearch(), RoutingStrategies.Bubble);
        });

        TreeViewContextMenu.Opening += (_, _) =>
        {
            var topLevel = TopLevel.GetTopLevel(this);
            // When the view is detached from a top level or the DataContext is another type, the
            // menu is left as it is.
            if (topLevel != null) (DataContext as ProjectExplorerViewModel)?.ConstructContextMenu(topLevel);
        };
    }
}
