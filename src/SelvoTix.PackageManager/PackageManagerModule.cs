using System.ComponentModel;
using Avalonia.Controls;
using CommunityToolkit.Mvvm.Input;
using Prism.Ioc;
using Prism.Modularity;
using SelvoTix.Essentials.Models.Settings;
using SelvoTix.Essentials.Services;
using SelvoTix.Essentials.ViewModels;
using SelvoTix.PackageManager.Services;
using SelvoTix.PackageManager.ViewModels;
using SelvoTix.PackageManager.Views;

namespace SelvoTix.PackageManager;

public class PackageManagerModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry) => containerRegistry.RegisterSingleton<PackageService>();

    public void OnInitialized(IContainerProvider containerProvider)
    {
        var windowService = containerProvider.Resolve<IWindowService>();
        // SourcesEditor casts the setting value to List<string>, so the value must stay one.
        containerProvider.Resolve<ISettingsService>().RegisterSetting("Package Manager", "Sources", PackageService.SourcesKey,
            new CustomSetting("Package sources", new List<string> { "https://packages.selvotix.com/index.json" }, SourcesEditor));
        windowService.RegisterMenuItem("_View", new MenuItemViewModel("_Extensions")
        {
            Command = new RelayCommand(() =>
            {
                var vm = containerProvider.Resolve<PackageManagerViewModel>();
                windowService.Show(new PackageManagerView { DataContext = vm });
                // Not awaited: the window shows at once and fills when the packages have loaded.
                _ = vm.RefreshPackagesAsync();
            })
        });
    }

    /// <summary>The package sources, one index address per line.</summary>
    private static Control SourcesEditor(CustomSetting setting)
    {
        var box = new TextBox { AcceptsReturn = true, MinHeight = 60, Text = string.Join('\n', (List<string>)setting.Value) };
        // Blank lines are dropped and entries trimmed, so "a\n\n b " gives [a, b].
        List<string> Lines() => (box.Text ?? "").Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
        box.TextChanged += (_, _) => setting.Value = Lines();
        void Follow(object? sender, PropertyChangedEventArgs e)
        {
            // The box is rewritten only when the lines differ, so a value that came from this box
            // is not written back into it and does not loop.
            if (!Lines().SequenceEqual((List<string>)setting.Value)) box.Text = string.Join('\n', (List<string>)setting.Value);
        }
        // Subscribed only while the editor is shown, so a closed editor no longer follows the
        // setting.
        box.AttachedToVisualTree += (_, _) => setting.PropertyChanged += Follow;
        box.DetachedFromVisualTree += (_, _) => setting.PropertyChanged -= Follow;
        return new StackPanel { Spacing = 3, Children = { new TextBlock { Text = "Package sources (one index address per line)" }, box } };
    }
}
