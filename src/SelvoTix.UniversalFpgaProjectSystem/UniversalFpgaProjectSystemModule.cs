/*
 * Registers FpgaService and YosysToolchain as singletons. On initialisation it adds Yosys to the
 * service's toolchains and wires a global Compile command on F5. It also makes the explorer open
 * .fpgaproj files as FPGA projects, and adds Project Settings, Pin Planner and Compile entries to
 * the context menu of a single selected FPGA project. Every window and project created here shares
 * the one FpgaService.
 */
using Avalonia.Input;
using CommunityToolkit.Mvvm.Input;
using Prism.Ioc;
using Prism.Modularity;
using SelvoTix.Essentials.Models;
using SelvoTix.Essentials.Services;
using SelvoTix.Essentials.ViewModels;
using SelvoTix.UniversalFpgaProjectSystem.Models;
using SelvoTix.UniversalFpgaProjectSystem.Services;
using SelvoTix.UniversalFpgaProjectSystem.Toolchains;
using SelvoTix.UniversalFpgaProjectSystem.ViewModels;
using SelvoTix.UniversalFpgaProjectSystem.Views;

namespace SelvoTix.UniversalFpgaProjectSystem;

public class UniversalFpgaProjectSystemModule : IModule
{
    public void RegisterTypes(IContainerRegistry containerRegistry)
    {
        containerRegistry.RegisterSingleton<FpgaService>();
        containerRegistry.RegisterSingleton<YosysToolchain>();
    }

    public void OnInitialized(IContainerProvider containerProvider)
    {
        var fpga = containerProvider.Resolve<FpgaService>();
        var windowService = containerProvider.Resolve<IWindowService>();
        var explorer = containerProvider.Resolve<IProjectExplorerService>();
        fpga.Toolchains.Add(containerProvider.Resolve<YosysToolchain>());
        // The second lambda is the command's can-execute check, and the cast in the first lambda
        // relies on it holding.
        containerProvider.Resolve<IApplicationCommandService>().RegisterCommand(new ApplicationCommand("Compile",
            new AsyncRelayCommand(() => fpga.CompileAsync((UniversalFpgaProjectRoot)explorer.ActiveProject!),
                () => explorer.ActiveProject is UniversalFpgaProjectRoot), new KeyGesture(Key.F5)));
        explorer.RegisterProjectType(".fpgaproj", path => new UniversalFpgaProjectRoot(path, fpga));
        explorer.RegisterContextMenu((selected, menu) =>
        {
            // The list pattern matches only when exactly one item is selected and that item is an
            // FPGA project; otherwise the menu is left unchanged.
            if (selected is not [UniversalFpgaProjectRoot project]) return;
            menu.Add(new MenuItemViewModel("Project Settings")
            {
                Command = new RelayCommand(() => windowService.Show(new UniversalFpgaProjectSettingsEditorView
                    { DataContext = new UniversalFpgaProjectSettingsEditorViewModel(project, fpga) }))
            });
            menu.Add(new MenuItemViewModel("Pin Planner")
            {
                Command = new RelayCommand(() => windowService.Show(new UniversalFpgaProjectPinPlannerView
                    { DataContext = new UniversalFpgaProjectPinPlannerViewModel(project, fpga, windowService) }))
            });
            menu.Add(new MenuItemViewModel("Compile") { Command = new AsyncRelayCommand(() => fpga.CompileAsync(project)) });
        });
    }
}
