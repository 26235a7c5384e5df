/*
 * Shows the changes of the git repository that contains the active project, and commits, pulls and
 * pushes it. The repository is found again whenever the active project changes. A file watcher on
 * its working folder then posts a Refresh to the UI thread for changes outside the .git folder.
 * Refresh, Commit and the remote calls each open a Repository on the working folder for their own
 * work. Pull and push run on a worker thread and ask for tokens through a login window. The tokens
 * are kept in memory per server.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Avalonia.Controls.Notifications;
using Avalonia.Threading;
using CommunityToolkit.Mvvm.ComponentModel;
using LibGit2Sharp;
using SelvoTix.Essentials.Services;
using SelvoTix.Essentials.ViewModels;
using SelvoTix.SourceControl.Models;
using SelvoTix.SourceControl.Views;

namespace SelvoTix.SourceControl.ViewModels;

/// <summary>The changes of the repository that holds the active project, with commit, pull and push.</summary>
public partial class SourceControlViewModel : ExtendedTool
{
    private readonly IProjectExplorerService _projectExplorerService;
    private readonly IWindowService _windowService;
    /// <summary>
    /// Tokens by server authority: AuthenticateGitViewModel writes into this map and the
    /// credentials callback in RemoteAsync reads it.
    /// </summary>
    private readonly Dictionary<string, string> _tokens = new();
    private FileSystemWatcher? _watcher;

    [ObservableProperty] private string? _branchName;
    [ObservableProperty] private string? _repositoryMessage;
    [ObservableProperty] private string? _commitMessage;

    public SourceControlViewModel(IProjectExplorerService projectExplorerService, IWindowService windowService)
        : base("SourceControl", "Source Control")
    {
        _projectExplorerService = projectExplorerService;
        _windowService = windowService;
        ((INotifyPropertyChanged)projectExplorerService).PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == nameof(IProjectExplorerService.ActiveProject)) Open();
        };
        Open();
    }

    public ObservableCollection<ChangeItemModel> Changes { get; } = [];

    /// <summary>The working folder of the active project's repository, if it has one.</summary>
    public string? WorkingDirectory { get; private set; }

    private void Open()
    {
        // The old watcher is dropped first, so a project outside any repository leaves no watcher
        // on the previous folder.
        _watcher?.Dispose();
        _watcher = null;
        // Repository.Discover searches upward from the project folder for a repository and gives
        // null when there is none, which leaves WorkingDirectory null.
        var gitFolder = _projectExplorerService.ActiveProject is { } project ? Repository.Discover(project.FullPath) : null;
        WorkingDirectory = gitFolder == null ? null : new Repository(gitFolder).Info.WorkingDirectory;
        if (WorkingDirectory != null)
        {
            _watcher = new FileSystemWatcher(WorkingDirectory) { IncludeSubdirectories = true };
            FileSystemEventHandler changed = (_, e) =>
            {
                // Watcher events arrive on a worker thread, so Refresh, which changes the bound
                // collection, is posted to the UI thread. Paths with a separator followed by .git
                // are skipped, so git's own writes during a commit do not trigger refreshes.
                if (!e.FullPath.Contains($"{Path.DirectorySeparatorChar}.git")) Dispatcher.UIThread.Post(Refresh);
            };
            _watcher.Created += changed;
            _watcher.Changed += changed;
            _watcher.Deleted += changed;
            // Renamed uses its own handler type, so it is wrapped; RenamedEventArgs derives from
            // FileSystemEventArgs and passes through.
            _watcher.Renamed += (s, e) => changed(s, e);
            _watcher.EnableRaisingEvents = true;
        }
        Refresh();
    }

    public void Refresh()
    {
        // The list and both messages are cleared before the early return, so without a repository
        // only the message shows.
        Changes.Clear();
        RepositoryMessage = WorkingDirectory == null ? "The active project is not inside a git repository." : null;
        BranchName = null;
        if (WorkingDirectory == null) return;
        using var repository = new Repository(WorkingDirectory);
        BranchName = repository.Head.FriendlyName;
        // Ignored and unchanged entries are left out, and every other state gives a row.
        foreach (var entry in repository.RetrieveStatus(new StatusOptions()).Where(e => e.State is not (FileStatus.Ignored or FileStatus.Unaltered)))
            Changes.Add(new ChangeItemModel(entry));
    }

    /// <summary>Stages every change and commits it; an empty message or an empty change list is refused.</summary>
    public void Commit()
    {
        if (WorkingDirectory == null) return;
        // Refreshing first makes the empty check see the files as they are now, not as the last
        // watcher event left them. A blank message is checked before the empty list, so with both
        // only the message warning appears.
        Refresh();
        var refusal = string.IsNullOrWhiteSpace(CommitMessage) ? "Enter a commit message first." : Changes.Count == 0 ? "Nothing to commit." : null;
        if (refusal != null)
        {
            _windowService.ShowNotification("Commit", refusal, NotificationType.Warning);
            return;
        }
        using (var repository = new Repository(WorkingDirectory))
        {
            // The pattern * stages every path of the working folder, so the commit is not limited
            // to what was staged before. The same signature serves as author and committer.
            Commands.Stage(repository, "*");
            var signature = Signature(repository);
            repository.Commit(CommitMessage, signature, signature);
        }
        CommitMessage = null;
        Refresh();
    }

    /// <summary>
    /// Uses the name and email from git config; when BuildSignature gives null, a fixed local
    /// identity is used instead.
    /// </summary>
    private static Signature Signature(Repository repository) =>
        repository.Config.BuildSignature(DateTimeOffset.Now) ?? new Signature("SelvoTix Studio", "studio@localhost", DateTimeOffset.Now);

    public Task PullAsync() => RemoteAsync((repository, credentials) => Commands.Pull(repository, Signature(repository),
        new PullOptions { FetchOptions = new FetchOptions { CredentialsProvider = credentials } }));

    public Task PushAsync() => RemoteAsync((repository, credentials) =>
        repository.Network.Push(repository.Head, new PushOptions { CredentialsProvider = credentials }));

    /// <summary>Runs a pull or push with the remote; when the server asks for a login, asks for a token and goes on.</summary>
    private async Task RemoteAsync(Action<Repository, LibGit2Sharp.Handlers.CredentialsHandler> work)
    {
        if (WorkingDirectory == null) return;
        while (true)
        {
            // Reset each round. It is set only when the credentials callback had no token for the
            // server, which tells a login request apart from other failures.
            string? loginUrl = null;
            try
            {
                // The git work runs on a worker thread so the UI keeps responding, and its
                // exceptions come back through the await.
                await Task.Run(() =>
                {
                    using var repository = new Repository(WorkingDirectory);
                    // A branch without an upstream goes to the branch of the same name on origin.
                    if (repository.Head.TrackedBranch == null && repository.Network.Remotes["origin"] != null)
                        repository.Branches.Update(repository.Head, b => b.Remote = "origin", b => b.UpstreamBranch = repository.Head.CanonicalName);
                    // The callback answers with the stored token for the URL's server. Without
                    // one, it records the URL and throws, which aborts the operation so the loop
                    // can ask for a token and run it again.
                    work(repository, (url, _, _) =>
                    {
                        if (_tokens.TryGetValue(new Uri(url).Authority, out var token))
                            return new UsernamePasswordCredentials { Username = "token", Password = token };
                        loginUrl = url;
                        throw new LibGit2SharpException("A login is needed.");
                    });
                });
                Refresh();
                return;
            }
            catch (Exception e) when (e is LibGit2SharpException or InvalidOperationException)
            {
                // A successful login loops and retries, and the callback now finds the token.
                // Example: a push with no token records the URL and throws, the login stores a
                // token, and the second round pushes. A cancelled or refused login ends the loop
                // without a message.
                if (loginUrl == null || !await LoginAsync(loginUrl))
                {
                    // Only failures not caused by a missing token are shown; exceptions other than
                    // these two types go on to the caller.
                    if (loginUrl == null) _windowService.ShowNotification("Source control", e.Message, NotificationType.Error);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Shows the login window without blocking and waits for its Closed event through a
    /// TaskCompletionSource, then reports whether the token was accepted.
    /// </summary>
    private async Task<bool> LoginAsync(string url)
    {
        var vm = new AuthenticateGitViewModel(url, _tokens, _windowService);
        var view = new AuthenticateGitView { DataContext = vm };
        var closed = new TaskCompletionSource();
        view.Closed += (_, _) => closed.TrySetResult();
        _windowService.Show(view);
        await closed.Task;
        return vm.LoggedIn;
    }
}
