using System.Collections.ObjectModel;
using System.Windows.Input;
using Avalonia.Input;
using Avalonia.Media;
using CommunityToolkit.Mvvm.ComponentModel;

namespace SelvoTix.Essentials.ViewModels;

/// <summary>A menu entry; the BindMainMenu and BindMenu styles draw it as a menu item.</summary>
public partial class MenuItemViewModel(string header) : ObservableObject
{
    [ObservableProperty] private string _header = header;

    [ObservableProperty] private IImage? _icon;

    [ObservableProperty] private ICommand? _command;

    [ObservableProperty] private object? _commandParameter;

    [ObservableProperty] private ObservableCollection<MenuItemViewModel>? _items;

    [ObservableProperty] private KeyGesture? _inputGesture;
}
