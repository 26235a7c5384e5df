using Prism.Ioc;
using SelvoTix.TerminalManager.ViewModels;
using static SelvoTix.Tests.FpgaCompileTests;

namespace SelvoTix.Tests;

public class TerminalTests
{
    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task ANewTerminalRunsTypedCommandsInTheProjectFolderAndClosingEndsTheShell()
    {
        var (c, _, project) = await Project();
        var vm = c.Resolve<TerminalManagerViewModel>();

        vm.NewTerminal();
        vm.NewTerminal();
        Assert.Equal(["Terminal 1", "Terminal 2"], vm.Terminals.Select(t => t.Title));
        var tab = vm.SelectedTerminal!;
        Assert.Same(vm.Terminals[1], tab);
        tab.Terminal.Send("pwd");
        await TestApp.Until(() => tab.Terminal.Text.Contains(project.FullPath));

        tab.Close();
        await TestApp.Until(() => tab.Terminal.HasExited);
        Assert.Equal(["Terminal 1"], vm.Terminals.Select(t => t.Title));
        vm.Terminals[0].Terminal.Send("exit");
        await TestApp.Until(() => vm.Terminals.Count == 0);
    }
}
