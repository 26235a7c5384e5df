/*
 * Backs the token login window. LoginAsync sends the token with a git upload-pack query to the
 * server. On success it writes the token into the shared map, keyed by the URL's authority, and
 * closes the window. The caller reads LoggedIn after closing to decide whether to retry.
 */
using System.Net.Http.Headers;
using System.Text;
using CommunityToolkit.Mvvm.ComponentModel;
using SelvoTix.Essentials.Services;
using SelvoTix.Essentials.ViewModels;

namespace SelvoTix.SourceControl.ViewModels;

/// <summary>Asks for a token for a git server, checks it with the server and keeps it for that server.</summary>
public partial class AuthenticateGitViewModel(string url, Dictionary<string, string> tokens, IWindowService windowService)
    : FlexibleWindowViewModelBase
{
    private static readonly HttpClient Http = new();

    [ObservableProperty] private string _description = $"Enter a token for {new Uri(url).Authority}.";
    [ObservableProperty] private string? _password;

    public string Title => "Log In";

    public string Url { get; } = url;

    public bool LoggedIn { get; private set; }

    /// <summary>
    /// The leading slash replaces the URL's whole path, so the tokens page opens at the server's
    /// root.
    /// </summary>
    public void Generate() => windowService.TopLevel?.Launcher.LaunchUriAsync(new Uri(new Uri(Url), "/tokens"));

    public void Cancel(object? window) => Close(window);

    public async Task LoginAsync(object? window)
    {
        var check = new HttpRequestMessage(HttpMethod.Get, Url.TrimEnd('/') + "/info/refs?service=git-upload-pack");
        check.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes($"token:{Password}")));
        if (!(await Http.SendAsync(check)).IsSuccessStatusCode)
        {
            Description = "The server refused this token.";
            return;
        }
        // Keyed by authority, meaning host and port, so one token serves every repository on that
        // server; this is the key the credentials callback looks up.
        tokens[new Uri(Url).Authority] = Password!;
        LoggedIn = true;
        Close(window);
    }
}
