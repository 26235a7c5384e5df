/*
 * Tests the Essentials building blocks on their own, outside the application. Converters are
 * called directly with the invariant culture. Behaviors and the SearchBox are attached to controls
 * in a fresh headless Window, focused and then fed key presses. Each test checks that the expected
 * input triggers the command or event and that other input does not.
 */
using System.Globalization;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Headless.XUnit;
using Avalonia.Input;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.Media.Imaging;
using Avalonia.Xaml.Interactivity;
using CommunityToolkit.Mvvm.Input;
using SelvoTix.Essentials.Behaviors;
using SelvoTix.Essentials.Controls;
using SelvoTix.Essentials.Converters;
using SelvoTix.Essentials.Enums;

namespace SelvoTix.Tests;

public class EssentialsTests
{
    /// <summary>
    /// The invariant culture keeps results independent of the machine, so "-35" parses the same
    /// everywhere.
    /// </summary>
    private static object? Convert(Avalonia.Data.Converters.IValueConverter converter, object? value, object? parameter = null) =>
        converter.Convert(value, typeof(object), parameter, CultureInfo.InvariantCulture);

    /// <summary>
    /// The window is shown before Focus is called, so the control is in a live window when it takes
    /// focus and receives the key presses that follow.
    /// </summary>
    private static Window Show(Control content, Control focus)
    {
        var window = new Window { Content = content };
        window.Show();
        focus.Focus();
        return window;
    }

    [AvaloniaFact]
    public void PathToBitmapConverterLoadsFilesAndGivesNullWithoutOne()
    {
        // A Guid file name in the temp folder keeps separate runs from clashing.
        var png = Path.Combine(Path.GetTempPath(), $"{Guid.NewGuid()}.png");
        File.WriteAllBytes(png, System.Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mP8z8BQDwAEhQGAhKmMIQAAAABJRU5ErkJggg=="));

        // A file that loads gives a Bitmap. A missing file, a missing avares resource and null
        // each give null rather than throwing.
        Assert.Equal(1, Assert.IsType<Bitmap>(Convert(SharedConverters.PathToBitmapConverter, png)).PixelSize.Width);
        Assert.Null(Convert(SharedConverters.PathToBitmapConverter, png + ".missing"));
        Assert.Null(Convert(SharedConverters.PathToBitmapConverter, "avares://SelvoTix.Essentials/missing.png"));
        Assert.Null(Convert(SharedConverters.PathToBitmapConverter, null));
    }

    [AvaloniaFact]
    public void ValueConvertersCompareAddAndName()
    {
        // ComparisonConverter returns true only when the value equals the parameter.
        Assert.Equal(true, Convert(SharedConverters.ComparisonConverter, AppState.Loading, AppState.Loading));
        Assert.Equal(false, Convert(SharedConverters.ComparisonConverter, AppState.Idle, AppState.Loading));
        // AddConverter parses the string parameter and adds it to the value: 100 + (-35) = 65,
        // returned as a double.
        Assert.Equal(65d, Convert(SharedConverters.AddConverter, 100d, "-35"));
        // EnumToStringConverter gives the enum member's name.
        Assert.Equal("Warning", Convert(SharedConverters.EnumToStringConverter, ErrorType.Warning));
    }

    [AvaloniaFact]
    public void KeyBehaviorRunsItsCommandOnlyOnItsKey()
    {
        var runs = new List<object?>();
        var box = new TextBox();
        Interaction.GetBehaviors(box).Add(new CommandOnKeyPressedBehavior
            { TriggerKey = Key.Enter, Command = new RelayCommand<object?>(runs.Add), CommandParameter = "p" });
        var window = Show(box, box);

        // Escape is ignored. Enter runs the command with the behavior's CommandParameter as its
        // argument.
        window.KeyPress(Key.Escape, RawInputModifiers.None);
        Assert.Empty(runs);
        window.KeyPress(Key.Enter, RawInputModifiers.None);
        Assert.Equal(["p"], runs);
    }

    [AvaloniaFact]
    public void GestureBehaviorsRunOnlyOnTheirGesture()
    {
        var runs = new List<string>();
        // The Border is made focusable so that it can take focus and its behaviors receive the key
        // presses.
        var box = new Border { Focusable = true };
        var behaviors = Interaction.GetBehaviors(box);
        behaviors.Add(new CommandOnGesturePressedBehavior
            { TriggerGesture = new KeyGesture(Key.Tab, KeyModifiers.Control), Command = new RelayCommand(() => runs.Add("tab")) });
        behaviors.Add(new CommandOnCopyBehavior { Command = new RelayCommand(() => runs.Add("copy")) });
        behaviors.Add(new CommandOnPasteBehavior { Command = new RelayCommand(() => runs.Add("paste")) });
        var window = Show(box, box);

        // Tab and C without Control match none of the gestures, so nothing runs.
        window.KeyPress(Key.Tab, RawInputModifiers.None);
        window.KeyPress(Key.C, RawInputModifiers.None);
        Assert.Empty(runs);
        window.KeyPress(Key.Tab, RawInputModifiers.Control);
        window.KeyPress(Key.C, RawInputModifiers.Control);
        window.KeyPress(Key.V, RawInputModifiers.Control);
        // Each gesture runs only its own command, once, in the order the keys were pressed.
        Assert.Equal(["tab", "copy", "paste"], runs);
    }

    [AvaloniaFact]
    public void SearchBoxRaisesSearchOnEnterAndOnItsButton()
    {
        var searches = 0;
        var search = new SearchBox();
        search.Search += (_, _) => searches++;
        var box = search.GetLogicalDescendants().OfType<TextBox>().Single();
        var window = Show(search, box);

        // KeyTextInput types into the focused inner TextBox, and SearchText follows what was
        // typed.
        window.KeyTextInput("abc");
        Assert.Equal("abc", search.SearchText);
        window.KeyPress(Key.Enter, RawInputModifiers.None);
        search.GetLogicalDescendants().OfType<Button>().Single().RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        // Enter and the button click each raise Search once, two in total.
        Assert.Equal(2, searches);
    }

    [AvaloniaFact]
    public void NavigationBehaviorsMoveTheSelectionWithinTheList()
    {
        var list = new ListBox { ItemsSource = new[] { "a", "b", "c" } };
        var grid = new DataGrid { ItemsSource = new[] { "a", "b" } };
        var listBox = new TextBox();
        var gridBox = new TextBox();
        // Each behavior sits on a text box and moves the selection of the list it is linked to.
        Interaction.GetBehaviors(listBox).Add(new ListBoxNavigationBehavior { AssociatedListBox = list });
        Interaction.GetBehaviors(gridBox).Add(new DataGridNavigationBehavior { AssociatedDataGrid = grid });
        var window = Show(new StackPanel { Children = { listBox, list, gridBox, grid } }, listBox);

        window.KeyPress(Key.Down, RawInputModifiers.None);
        window.KeyPress(Key.Down, RawInputModifiers.None);
        // Starting from no selection, two Down presses land on index 1.
        Assert.Equal(1, list.SelectedIndex);
        window.KeyPress(Key.Up, RawInputModifiers.None);
        window.KeyPress(Key.Up, RawInputModifiers.None);
        // Up stops at the first item: two presses from index 1 give 0, not -1.
        Assert.Equal(0, list.SelectedIndex);

        gridBox.Focus();
        // Three Down presses on a two-row grid stop at the last row, index 1.
        for (var i = 0; i < 3; i++) window.KeyPress(Key.Down, RawInputModifiers.None);
        Assert.Equal(1, grid.SelectedIndex);
    }
}
