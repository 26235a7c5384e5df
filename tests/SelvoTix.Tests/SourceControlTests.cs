using System.Diagnostics;
using Avalonia.Controls;
using Avalonia.Threading;
using Avalonia.VisualTree;
using LibGit2Sharp;
using Prism.Ioc;
using SelvoTix.Core.Views.Windows;
using SelvoTix.ProjectExplorer.Services;
using SelvoTix.SourceControl.ViewModels;
using SelvoTix.SourceControl.Views;
using static SelvoTix.Tests.TestApp;

namespace SelvoTix.Tests;

public class SourceControlTests
{
    private static void Git(string folder, params string[] arguments)
    {
        var git = Process.Start(new ProcessStartInfo("git", ["-c", "user.name=t", "-c", "user.email=t@t", .. arguments]) { WorkingDirectory = folder })!;
        git.WaitForExit();
    }

    /// <summary>A committed project a.v, b.v in a git repository, opened as the active project.</summary>
    private static async Task<(MainView Main, SourceControlViewModel Vm, string Folder)> Repository(bool git = true)
    {
        var folder = NewFolder();
        File.WriteAllText(Path.Combine(folder, "a.v"), "a");
        File.WriteAllText(Path.Combine(folder, "b.v"), "b");
        File.WriteAllText(Path.Combine(folder, "p.fpgaproj"), "{}");
        if (git)
        {
            Git(folder, "init", "-q", "-b", "main");
            Git(folder, "add", "-A");
            Git(folder, "commit", "-qm", "first");
        }
        var (c, main, _) = Start();
        await c.Resolve<ProjectExplorerService>().OpenProjectAsync(Path.Combine(folder, "p.fpgaproj"));
        c.Resolve<SelvoTix.Essentials.Services.IDockService>().Show("SourceControl");
        return (main, c.Resolve<SourceControlViewModel>(), folder);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task ChangesOfNewModifiedAndDeletedFilesAreListedAndFollowTheDisk()
    {
        var (main, vm, folder) = await Repository();
        File.WriteAllText(Path.Combine(folder, "a.v"), "changed");
        File.Delete(Path.Combine(folder, "b.v"));
        File.WriteAllText(Path.Combine(folder, "c.v"), "new");

        await Until(() => vm.Changes.Count == 3);
        Assert.Equal(["a.v ModifiedInWorkdir", "b.v DeletedFromWorkdir", "c.v NewInWorkdir"],
            vm.Changes.Select(c => $"{c.Status.FilePath} {c.Status.State}").Order());
        Assert.Equal("main", vm.BranchName);
        Dispatcher.UIThread.RunJobs();
        var rows = main.GetVisualDescendants().OfType<SourceControlView>().SelectMany(v => v.GetVisualDescendants().OfType<TextBlock>()).Select(t => t.Text);
        Assert.Subset(rows.ToHashSet(), new HashSet<string?> { "M", "D", "A", "c.v" });
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task CommitStagesEveryChangeAndAnEmptyMessageOrNoChangeIsRefused()
    {
        var (_, vm, folder) = await Repository();
        File.WriteAllText(Path.Combine(folder, "c.v"), "new");
        vm.Refresh();

        vm.Commit();
        Assert.Single(vm.Changes);
        vm.CommitMessage = "add c";
        vm.Commit();

        Assert.Empty(vm.Changes);
        File.WriteAllText(Path.Combine(folder, "d.v"), "new");
        vm.Refresh();
        using var repository = new LibGit2Sharp.Repository(folder);
        Commands.Stage(repository, "*");
        var signature = new Signature("t", "t@t", DateTimeOffset.Now);
        repository.Commit("add d", signature, signature);
        vm.CommitMessage = "nothing";
        vm.Commit();
        Assert.Empty(vm.Changes);
        Assert.Equal(("add d", 3), (repository.Head.Tip.MessageShort, repository.Commits.Count()));
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task AProjectOutsideAnyRepositoryShowsThatAndNoChanges()
    {
        var (_, vm, _) = await Repository(git: false);

        Assert.Equal("The active project is not inside a git repository.", vm.RepositoryMessage);
        Assert.Empty(vm.Changes);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task PushAndPullAskForATokenThatTheServerAccepts()
    {
        var (main, vm, folder) = await Repository();
        var repositories = NewFolder();
        Git(repositories, "init", "-q", "--bare", "-b", "main", "p.git");
        var port = FreePort();
        var server = Process.Start("python3", [RepositoryFolder("stubs/git-server/server.py"), repositories, port.ToString(), "s3cret"]);
        try
        {
            await Until(() =>
            {
                try
                {
                    using var client = new System.Net.Sockets.TcpClient("127.0.0.1", port);
                    return true;
                }
                catch (System.Net.Sockets.SocketException)
                {
                    return false;
                }
            });
            Git(folder, "remote", "add", "origin", $"http://127.0.0.1:{port}/p.git");

            var push = vm.PushAsync();
            await Until(() => main.VirtualDialogModels.Count == 1);
            var login = (AuthenticateGitViewModel)main.VirtualDialogModels[0].Dialog.DataContext!;
            login.Password = "wrong";
            await login.LoginAsync(main.VirtualDialogModels[0].Dialog);
            Assert.Equal("The server refused this token.", login.Description);
            login.Password = "s3cret";
            await login.LoginAsync(main.VirtualDialogModels[0].Dialog);
            await push;

            var clone = NewFolder();
            Git(clone, "clone", "-q", $"http://t:s3cret@127.0.0.1:{port}/p.git", ".");
            File.WriteAllText(Path.Combine(clone, "d.v"), "from elsewhere");
            Git(clone, "add", "d.v");
            Git(clone, "commit", "-qm", "d");
            Git(clone, "push", "-q", "origin", "main");
            await vm.PullAsync();

            Assert.True(File.Exists(Path.Combine(folder, "d.v")));
            Assert.Empty(main.VirtualDialogModels);
        }
        finally
        {
            server.Kill();
        }
    }
}
