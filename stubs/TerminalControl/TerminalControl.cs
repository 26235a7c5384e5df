// Stand-in for a terminal emulator control (none is served for this Avalonia version): runs a shell through
// redirected pipes, shows what it writes as plain text and sends each typed line on Enter; it interprets no
// escape codes.
using System.Diagnostics;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Media;
using Avalonia.Threading;

namespace TerminalControl;

public class TerminalControl : UserControl
{
    private readonly Process _process;
    private readonly SelectableTextBlock _output = new() { TextWrapping = TextWrapping.Wrap, FontFamily = new FontFamily("monospace") };
    private readonly ScrollViewer _scroll;

    public TerminalControl(string shell, string workingDirectory)
    {
        var input = new TextBox { FontFamily = new FontFamily("monospace"), Watermark = "Type a command and press Enter" };
        input.KeyDown += (_, e) =>
        {
            if (e.Key != Key.Enter) return;
            Send(input.Text ?? "");
            input.Text = "";
            e.Handled = true;
        };
        DockPanel.SetDock(input, Dock.Bottom);
        _scroll = new ScrollViewer { Content = _output };
        Content = new DockPanel { Children = { input, _scroll } };
        _process = new Process
        {
            StartInfo = new ProcessStartInfo(shell)
            {
                WorkingDirectory = workingDirectory, RedirectStandardInput = true, RedirectStandardOutput = true,
                RedirectStandardError = true
            },
            EnableRaisingEvents = true
        };
        _process.OutputDataReceived += (_, e) => Append(e.Data);
        _process.ErrorDataReceived += (_, e) => Append(e.Data);
        _process.Exited += (_, _) => Dispatcher.UIThread.Post(() => Exited?.Invoke(this, EventArgs.Empty));
        _process.Start();
        _process.BeginOutputReadLine();
        _process.BeginErrorReadLine();
    }

    /// <summary>Raised on the UI thread when the shell has ended.</summary>
    public event EventHandler? Exited;

    public string Text => _output.Text ?? "";

    public bool HasExited => _process.HasExited;

    public void Send(string line)
    {
        Append("$ " + line);
        _process.StandardInput.WriteLine(line);
    }

    public void Kill()
    {
        if (!_process.HasExited) _process.Kill(true);
    }

    private void Append(string? line)
    {
        if (line == null) return;
        Dispatcher.UIThread.Post(() =>
        {
            _output.Text += line + "\n";
            _scroll.ScrollToEnd();
        });
    }
}
