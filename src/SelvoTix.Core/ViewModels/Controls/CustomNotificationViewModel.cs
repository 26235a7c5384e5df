/*
 * Holds a notification's title, message, optional icon and optional button. The button's command
 * runs the given action; with no action, it does nothing.
 */
using Avalonia.Media;
using CommunityToolkit.Mvvm.Input;

namespace SelvoTix.Core.ViewModels.Controls;

public class CustomNotificationViewModel(string title, string message, string? buttonText, Action? buttonAction)
{
    public IImage? Icon { get; init; }

    public string Title { get; } = title;

    public string Message { get; } = message;

    public string? ButtonText { get; } = buttonText;

    public RelayCommand ExecuteButton { get; } = new(() => buttonAction?.Invoke());
}
