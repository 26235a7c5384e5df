/*
 * Gives the main window its services, menu and extension lists, and exposes the current editor for
 * the status bar. It follows the dock's current document and moves its caret handler from the old
 * editor to the new one. CurrentEditor is re-raised each time the shown editor reports a change.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Input;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SelvoTix.Core.ViewModels.DockViews;
using SelvoTix.Essentials.Models;
using SelvoTix.Essentials.Services;
using SelvoTix.Essentials.ViewModels;
using SelvoTix.Settings.Services;
using SelvoTix.Settings.ViewModels;

namespace SelvoTix.Core.ViewModels.Windows;

public class MainWindowViewModel : ObservableObject
{
    private EditViewModel? _editor;
    /// <summary>
    /// True only during the first notification in OnCaretMoved, while CurrentEditor reads null.
    /// </summary>
    private bool _renewingEditor;

    public MainWindowViewModel(IPaths paths, IWindowService windowService, IDockService dockService,
        IApplicationStateService applicationStateService, SettingsService settingsService)
    {
        OpenSettings = new RelayCommand(() => ApplicationSettingsViewModel.Show(settingsService, windowService));
        Paths = paths;
        DockService = dockService;
        ApplicationStateService = applicationStateService;
        MainMenu = windowService.MainMenu;
        // Named places that any code adding extensions under the same name fills.
        RoundToolBarExtension = windowService.GetUiExtensions("MainWindowRoundToolBar");
        BottomRightExtension = windowService.GetUiExtensions("MainWindowBottomRight");
        ((INotifyPropertyChanged)dockService).PropertyChanged += (_, e) =>
        {
            // Other property changes of the dock service are ignored.
            if (e.PropertyName != nameof(IDockService.CurrentDocument)) return;
            // The old editor is unhooked first, so an editor that is no longer current stops
            // re-raising CurrentEditor. OnCaretMoved runs for any property change the editor
            // raises.
            if (_editor != null) _editor.PropertyChanged -= OnCaretMoved;
            _editor = dockService.CurrentDocument as EditViewModel;
            if (_editor != null) _editor.PropertyChanged += OnCaretMoved;
            OnPropertyChanged(nameof(CurrentEditor));
        };
    }

    public IPaths Paths { get; }

    public IDockService DockService { get; }

    public IApplicationStateService ApplicationStateService { get; }

    public ObservableCollection<MenuItemViewModel> MainMenu { get; }

    public ObservableCollection<UiExtension> RoundToolBarExtension { get; }

    public ObservableCollection<UiExtension> BottomRightExtension { get; }

    /// <summary>Quick options of the current document's language; no part adds any.</summary>
    public ObservableCollection<MenuItemViewModel> TypeAssistanceQuickOptions { get; } = [];

    public EditViewModel? CurrentEditor => _renewingEditor ? null : _editor;

    /// <summary>The caret has no change notification, so passing through null makes the status bar read it again.</summary>
    private void OnCaretMoved(object? sender, PropertyChangedEventArgs e)
    {
        _renewingEditor = true;
        OnPropertyChanged(nameof(CurrentEditor));
        // Reset before the second notification; otherwise CurrentEditor would stay null.
        _renewingEditor = false;
        OnPropertyChanged(nameof(CurrentEditor));
    }

    public ICommand OpenSettings { get; }
}
