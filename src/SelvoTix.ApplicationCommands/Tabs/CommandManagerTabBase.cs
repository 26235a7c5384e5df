/*
 * Holds one palette tab's commands and rebuilds its visible list each time the search text
 * changes, then selects the first entry. The commands are wrapped once, at construction, so each
 * item's enabled state is read then and not refreshed later.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using SelvoTix.ApplicationCommands.Models;
using SelvoTix.Essentials.Models;

namespace SelvoTix.ApplicationCommands.Tabs;

/// <summary>A tab of the palette: its commands, narrowed to those whose name holds the search text.</summary>
public partial class CommandManagerTabBase : ObservableObject
{
    private readonly List<CommandManagerItemModel> _items;

    [ObservableProperty] private string? _searchText;
    [ObservableProperty] private CommandManagerItemModel? _selectedItem;

    public CommandManagerTabBase(string title, string hintText, IEnumerable<ApplicationCommand> commands)
    {
        Title = title;
        HintText = hintText;
        _items = commands.Select(c => new CommandManagerItemModel(c)).ToList();
        // Fills VisibleItems with every item before any search text is typed, since a null search
        // matches all.
        OnSearchTextChanged(null);
    }

    public string Title { get; }

    public string HintText { get; }

    public ObservableCollection<CommandManagerItemModel> VisibleItems { get; } = [];

    partial void OnSearchTextChanged(string? value)
    {
        VisibleItems.Clear();
        // Case-insensitive substring match: for "sav", a command named "Save" stays and "Exit"
        // goes. An empty or null search keeps every item.
        foreach (var item in _items.Where(i => string.IsNullOrEmpty(value) || i.Command.Name.Contains(value, StringComparison.OrdinalIgnoreCase)))
            VisibleItems.Add(item);
        // Null when nothing matches; ExecuteSelection then does nothing.
        SelectedItem = VisibleItems.FirstOrDefault();
    }
}
