using System.Collections.ObjectModel;
using Avalonia.Controls;
using Avalonia.Controls.Notifications;
using SelvoTix.Essentials.Controls;
using SelvoTix.Essentials.Models;
using SelvoTix.Essentials.ViewModels;

namespace SelvoTix.Essentials.Services;

public interface IWindowService
{
    /// <summary>The main menu; parts add their entries through <see cref="RegisterMenuItem"/>.</summary>
    ObservableCollection<MenuItemViewModel> MainMenu { get; }

    /// <summary>Adds an entry under the top menu with the given header, creating that menu when missing.</summary>
    void RegisterMenuItem(string topMenu, MenuItemViewModel item);

    /// <summary>The controls that parts add to a named place of a view.</summary>
    ObservableCollection<UiExtension> GetUiExtensions(string place);

    /// <summary>Shows the content in its own window, or inside the main view where the app has a single view.</summary>
    void Show(FlexibleWindow window, Window? owner = null);

    /// <summary>Asks a yes/no question; true for yes.</summary>
    Task<bool> ShowYesNoAsync(string title, string message);

    /// <summary>The top level of the main view, for file pickers and the clipboard.</summary>
    TopLevel? TopLevel { get; }

    void ShowNotification(string title, string message, NotificationType type = NotificationType.Information,
        string? buttonText = null, Action? buttonAction = null);
}
