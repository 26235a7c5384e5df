/*
 * Owns the main menu, the named lists of UI extensions, dialogs and notifications. Under a classic
 * desktop lifetime a window opens as a separate desktop window; otherwise it opens inside the main
 * view. The yes/no prompt waits for its window to close, so any way of closing other than Yes
 * answers No.
 */
using System.Collections.ObjectModel;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Controls.ApplicationLifetimes;
using Avalonia.Controls.Notifications;
using Avalonia.Layout;
using Avalonia.Media;
using SelvoTix.Core.ViewModels.Controls;
using SelvoTix.Core.Views.Windows;
using SelvoTix.Essentials.Controls;
using SelvoTix.Essentials.Models;
using SelvoTix.Essentials.Services;
using SelvoTix.Essentials.ViewModels;

namespace SelvoTix.Core.Services;

public class WindowService : IWindowService
{
    /// <summary>
    /// One list per place name, created on the first request, so callers can bind to a list before
    /// anything is added.
    /// </summary>
    private readonly Dictionary<string, ObservableCollection<UiExtension>> _extensions = new();
    private WindowNotificationManager? _notifications;

    /// <summary>The main view, which shows the dialogs where the app has a single view.</summary>
    public MainView? MainView { get; set; }

    public ObservableCollection<MenuItemViewModel> MainMenu { get; } = [];

    public void RegisterMenuItem(string topMenu, MenuItemViewModel item)
    {
        // Top menus are matched by their exact header, underscore included: "_View", not "View".
        var top = MainMenu.FirstOrDefault(m => m.Header == topMenu);
        if (top == null) MainMenu.Add(top = new MenuItemViewModel(topMenu) { Items = [] });
        top.Items!.Add(item);
    }

    public ObservableCollection<UiExtension> GetUiExtensions(string place) =>
        _extensions.TryGetValue(place, out var list) ? list : _extensions[place] = [];

    public void Show(FlexibleWindow window, Window? owner = null)
    {
        if (Application.Current?.ApplicationLifetime is IClassicDesktopStyleApplicationLifetime desktop)
        {
            var host = new AdvancedWindow(window);
            // Owned by the given window, else by the main window; with neither it opens unowned.
            if ((owner ?? desktop.MainWindow) is { } parent) host.Show(parent);
            else host.Show();
        }
        else
        {
            // Not awaited, so Show returns at once.
            _ = MainView?.ShowVirtualDialogAsync(window);
        }
    }

    public async Task<bool> ShowYesNoAsync(string title, string message)
    {
        // Stays false unless Yes is clicked.
        var answer = false;
        var closed = new TaskCompletionSource();
        var window = new FlexibleWindow
        {
            Title = title, SizeToContent = SizeToContent.WidthAndHeight, CanResize = false, Padding = new Thickness(12),
            WindowStartupLocation = WindowStartupLocation.CenterOwner
        };
        Button Answer(string text, bool value)
        {
            var button = new Button { Content = text, MinWidth = 60 };
            button.Click += (_, _) =>
            {
                answer = value;
                window.Close();
            };
            return button;
        }
        window.Content = new StackPanel
        {
            Spacing = 12,
            Children =
            {
                new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, MaxWidth = 400 },
                new StackPanel
                {
                    Classes = { "WindowButtons" }, HorizontalAlignment = HorizontalAlignment.Right,
                    Children = { Answer("Yes", true), Answer("No", false) }
                }
            }
        };
        // TrySetResult tolerates a repeated Closed event.
        window.Closed += (_, _) => closed.TrySetResult();
        Show(window);
        await closed.Task;
        return answer;
    }

    public TopLevel? TopLevel => Avalonia.Controls.TopLevel.GetTopLevel(MainView);

    public void ShowNotification(string title, string message, NotificationType type = NotificationType.Information,
        string? buttonText = null, Action? buttonAction = null)
    {
        // The manager is made once, on the first notification after a top level exists; until then
        // notifications are not shown.
        if (_notifications == null && TopLevel is { } topLevel)
        {
            // At most three notifications at a time, in the bottom right corner.
            _notifications = new WindowNotificationManager(topLevel) { Position = NotificationPosition.BottomRight, MaxItems = 3 };
            _notifications.ApplyTemplate();
        }
        _notifications?.Show(new CustomNotificationViewModel(title, message, buttonText, buttonAction), type);
    }
}
