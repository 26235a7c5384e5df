using CommunityToolkit.Mvvm.ComponentModel;
using SelvoTix.Essentials.PackageManager;
using SelvoTix.Essentials.Services;
using SelvoTix.Essentials.ViewModels;
using SelvoTix.PackageManager.Models;
using SelvoTix.PackageManager.Services;
using SelvoTix.Settings.Services;
using SelvoTix.Settings.ViewModels;

namespace SelvoTix.PackageManager.ViewModels;

/// <summary>The packages of the sources, by type, narrowed by state (installed, available, update) and search text.</summary>
public partial class PackageManagerViewModel(PackageService packageService, SettingsService settingsService, IWindowService windowService)
    : FlexibleWindowViewModelBase
{
    private List<PackageViewModel> _packages = [];

    [ObservableProperty] private bool _refreshIsRunning;
    [ObservableProperty] private bool _showInstalled = true;
    [ObservableProperty] private bool _showAvailable = true;
    [ObservableProperty] private bool _showUpdate = true;
    [ObservableProperty] private string? _searchText;

    public List<PackageCategoryViewModel> ViewSections { get; } =
        [new("Libraries", PackageType.Library), new("Boards", PackageType.Board), new("Extension Boards", PackageType.ExtensionBoard)];

    [ObservableProperty] private PackageCategoryViewModel? _selectedViewSection;

    partial void OnShowInstalledChanged(bool value) => Filter();

    partial void OnShowAvailableChanged(bool value) => Filter();

    partial void OnShowUpdateChanged(bool value) => Filter();

    partial void OnSearchTextChanged(string? value) => Filter();

    public async Task RefreshPackagesAsync()
    {
        RefreshIsRunning = true;
        var packages = await packageService.LoadPackagesAsync();
        // Each row reads its installed record now. Filter is handed over so that an install or
        // remove in a row refreshes the lists.
        _packages = packages.Select(p => new PackageViewModel(new PackageModel(p, packageService.Installed(p.Id)), packageService, Filter)).ToList();
        // The first section is selected only on the first refresh; later refreshes keep the
        // current choice.
        SelectedViewSection ??= ViewSections[0];
        Filter();
        RefreshIsRunning = false;
    }

    private void Filter()
    {
        foreach (var section in ViewSections)
        {
            // The search matches name and description joined by a space, ignoring case.
            var shown = _packages.Where(p => p.PackageModel.Package.Type == section.Type && Shown(p.PackageModel) &&
                                             (string.IsNullOrEmpty(SearchText) || $"{p.PackageModel.Package.Name} {p.PackageModel.Package.Description}"
                                                 .Contains(SearchText, StringComparison.OrdinalIgnoreCase))).ToList();
            // Rows that stay keep their place, so that the selected one stays selected.
            foreach (var gone in section.Items.Except(shown).ToList()) section.Items.Remove(gone);
            // The rows left in Items keep the order of _packages, like shown, so inserting each
            // missing row at its index makes Items equal to shown.
            for (var i = 0; i < shown.Count; i++)
                if (i == section.Items.Count || section.Items[i] != shown[i]) section.Items.Insert(i, shown[i]);
        }
    }

    /// <summary>
    /// A package shows if any checked state applies to it. With all three unchecked, nothing shows.
    /// A package with an update is also installed, so it shows under Installed too.
    /// </summary>
    private bool Shown(PackageModel package) => (ShowInstalled && package.InstalledVersion != null) ||
                                                (ShowAvailable && package.InstalledVersion == null) ||
                                                (ShowUpdate && package.UpdateAvailable);

    public Task OpenSourceSettingsAsync()
    {
        ApplicationSettingsViewModel.Show(settingsService, windowService, "Package Manager");
        return Task.CompletedTask;
    }
}
