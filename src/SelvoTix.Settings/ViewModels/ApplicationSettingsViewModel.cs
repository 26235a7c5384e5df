/*
 * Backs the settings window. It turns the service's pages into page view models once, tracks the
 * tree selection and maps it to the page that holds it. Show ties the window's closing to Revert
 * on the service. Save therefore writes the file before closing, and the Revert that follows
 * reloads the very values just saved.
 */
using SelvoTix.Essentials.Controls;
using SelvoTix.Essentials.Services;
using SelvoTix.Essentials.ViewModels;
using SelvoTix.Settings.Services;
using SelvoTix.Settings.Views;

namespace SelvoTix.Settings.ViewModels;

public class ApplicationSettingsViewModel(SettingsService settingsService, IWindowService windowService)
    : FlexibleWindowViewModelBase
{
    /// <summary>
    /// Built once from the service's Pages, so pages registered after this view model is made do
    /// not appear in it.
    /// </summary>
    public List<SettingsPageViewModel> SettingPages { get; } = settingsService.Pages
        .Select(p => new SettingsPageViewModel(p.Page, p.Groups.Select(g => new SettingsCollectionViewModel(g.Group, g.Settings))))
        .ToList();

    /// <summary>The selected page, or group of settings, of the tree.</summary>
    public object? SelectedItem
    {
        get;
        set
        {
            field = value;
            OnPropertyChanged();
            OnPropertyChanged(nameof(SelectedPage));
        }
    }

    /// <summary>The page of the selected item, at first the first page.</summary>
    public SettingsPageViewModel? SelectedPage => SelectedItem as SettingsPageViewModel ??
                                                  SettingPages.FirstOrDefault(p => p.Items.Contains(SelectedItem)) ??
                                                  SettingPages.FirstOrDefault();

    /// <summary>Opens the settings window, at the given page; closing it without Save drops the changes.</summary>
    public static void Show(SettingsService settingsService, IWindowService windowService, string? page = null)
    {
        var vm = new ApplicationSettingsViewModel(settingsService, windowService);
        // A null page name, or one that matches no page, leaves SelectedItem null, and
        // SelectedPage then falls back to the first page.
        vm.SelectedItem = vm.SettingPages.FirstOrDefault(p => p.Name == page);
        var view = new ApplicationSettingsView { DataContext = vm };
        view.Closed += (_, _) => settingsService.Revert();
        windowService.Show(view);
    }

    public void Save(FlexibleWindow window)
    {
        settingsService.Save();
        window.Close();
    }

    public async Task ResetDialogAsync(FlexibleWindow window)
    {
        // Reset only changes values in memory. They reach the file through Save, and closing the
        // window without Save reverts them.
        if (await windowService.ShowYesNoAsync("Reset", "Put every setting back to its default?")) settingsService.Reset();
    }
}
