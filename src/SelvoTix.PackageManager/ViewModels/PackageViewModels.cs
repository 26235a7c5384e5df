/*
 * Backs the package list: categories group package rows, and each row shows one package's icon,
 * offers one main action and loads its readme and licence on demand. A row wraps a PackageModel.
 * After its action runs, the row replaces that model with a fresh one built from the service's
 * installed state, which updates the button text and colour through change notification. It then
 * calls the callback it was given so the owner can react.
 */
using System.Collections.ObjectModel;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SelvoTix.Essentials.PackageManager;
using SelvoTix.PackageManager.Models;
using SelvoTix.PackageManager.Services;

namespace SelvoTix.PackageManager.ViewModels;

public class PackageCategoryViewModel(string header, PackageType type)
{
    public string Header { get; } = header;

    public PackageType Type { get; } = type;

    public IObservable<IImage?>? IconObservable => null;

    public ObservableCollection<PackageViewModel> Items { get; } = [];

    public List<PackageCategoryViewModel> SubCategories { get; } = [];

    public bool IsExpanded { get; set; }
}

/// <summary>A row of the package list: its icon, its main action (install, update or remove) and, once selected, its texts.</summary>
public partial class PackageViewModel : ObservableObject
{
    private readonly PackageService _service;
    private readonly Action _changed;

    /// <summary>
    /// Replacing the model also raises change notice for MainButton and ActionColor, because both
    /// are computed from it.
    /// </summary>
    [ObservableProperty] [NotifyPropertyChangedFor(nameof(MainButton), nameof(ActionColor))]
    private PackageModel _packageModel;

    [ObservableProperty] private IImage? _image;
    [ObservableProperty] private string? _readmeText;
    [ObservableProperty] private string? _licenseText;

    public PackageViewModel(PackageModel packageModel, PackageService service, Action changed)
    {
        _packageModel = packageModel;
        _service = service;
        _changed = changed;
        // Enabled when the package is installed, so removal stays possible, or when nothing
        // disables it; the UI asks again only after NotifyCanExecuteChanged.
        MainCommand = new AsyncRelayCommand(MainAsync, () => PackageModel.InstalledVersion != null || PackageModel.DisableReason == null);
        // Started without awaiting, so the icon appears whenever the load completes.
        _ = LoadIconAsync();
    }

    /// <summary>
    /// An available update comes first; otherwise an uninstalled package offers Install and an
    /// installed one Remove.
    /// </summary>
    public string MainButton => PackageModel.UpdateAvailable ? "Update" : PackageModel.InstalledVersion == null ? "Install" : "Remove";

    /// <summary>
    /// Keyed on the button text, so renaming a label in MainButton needs the same change here.
    /// </summary>
    public IBrush ActionColor => MainButton switch { "Install" => Brushes.SeaGreen, "Update" => Brushes.DarkOrange, _ => Brushes.IndianRed };

    public AsyncRelayCommand MainCommand { get; }

    private async Task LoadIconAsync()
    {
        // A package without an icon leaves Image null; otherwise the icon stream is copied into
        // memory, rewound to position 0 and decoded into a Bitmap.
        if (PackageModel.Package.Icon is { } icon)
            Image = new Bitmap(await PackageService.OpenAsync(PackageModel.Package, icon).ContinueWith(t => CopyAsync(t.Result)).Unwrap());
    }

    private static async Task<Stream> CopyAsync(Stream stream)
    {
        var copy = new MemoryStream();
        await stream.CopyToAsync(copy);
        copy.Position = 0;
        return copy;
    }

    /// <summary>Installs or updates the package, or removes it.</summary>
    private async Task MainAsync()
    {
        var package = PackageModel.Package;
        // Remove runs only when the button says so. Install or update runs only without a disable
        // reason. Both cases then fall through to refresh the model.
        if (MainButton == "Remove") _service.Remove(package);
        else if (PackageModel.DisableReason == null) await _service.InstallAsync(package, PackageModel.Latest!);
        // A new model from the service's installed record drives the new button text and colour.
        PackageModel = new PackageModel(package, _service.Installed(package.Id));
        MainCommand.NotifyCanExecuteChanged();
        _changed();
    }

    public async Task ResolveTabsAsync()
    {
        var package = PackageModel.Package;
        // ??= loads each text once per row; a package with no readme or licence leaves it null.
        ReadmeText ??= package.Readme == null ? null : await PackageService.ReadTextAsync(package, package.Readme);
        LicenseText ??= package.License == null ? null : await PackageService.ReadTextAsync(package, package.License);
    }
}
