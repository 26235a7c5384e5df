using Avalonia;
using Avalonia.Controls;
using Avalonia.Data;
using Avalonia.Interactivity;
using Avalonia.LogicalTree;
using Avalonia.Media;
using Avalonia.Styling;
using Avalonia.Threading;
using Avalonia.VisualTree;
using Prism.Ioc;
using SelvoTix.Core.ViewModels.DockViews;
using SelvoTix.Core.ViewModels.Windows;
using SelvoTix.Core.Views.Windows;
using SelvoTix.Essentials.Controls;
using SelvoTix.Essentials.Services;
using SelvoTix.Settings.ViewModels;
using SelvoTix.Settings.ViewModels.SettingTypes;
using SelvoTix.Settings.Views;
using SelvoTix.Settings.Views.SettingTypes;
using static SelvoTix.Tests.TestApp;

namespace SelvoTix.Tests;

public class SettingsTests
{
    private static (ApplicationSettingsView View, ApplicationSettingsViewModel Vm) Open(MainView main)
    {
        ((MainWindowViewModel)main.DataContext!).OpenSettings.Execute(null);
        var view = Assert.IsType<ApplicationSettingsView>(main.VirtualDialogModels.Last().Dialog);
        return (view, Assert.IsType<ApplicationSettingsViewModel>(view.DataContext));
    }

    /// <summary>
    /// Assumes exactly one setting of type T across all pages. Single throws otherwise.
    /// </summary>
    private static T Setting<T>(ApplicationSettingsViewModel vm) =>
        vm.SettingPages.SelectMany(p => p.Items).SelectMany(g => g.SettingModels).OfType<T>().Single();

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public void SettingsWindowOpensOnItsViewModelWithPagesAndGroups()
    {
        var (_, main, _) = Start();

        var (view, vm) = Open(main);
        Dispatcher.UIThread.RunJobs();

        Assert.Equal(["General", "Editor", "Package Manager"], vm.SettingPages.Select(p => p.Name));
        // Selecting a group also selects its page, whose setting views then appear once the jobs
        // have run.
        vm.SelectedItem = vm.SettingPages[1].Items[0];
        Dispatcher.UIThread.RunJobs();
        Assert.Same(vm.SettingPages[1], vm.SelectedPage);
        Assert.Single(view.GetVisualDescendants().OfType<CheckBoxSettingView>());
        Assert.Single(view.GetVisualDescendants().OfType<SliderSettingView>());
        Assert.Single(view.GetVisualDescendants().OfType<ComboBoxSearchSettingView>());
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task SavedValuesAreReadAtTheNextStartAndUnsavedOnesAreDropped()
    {
        var folder = NewFolder();
        var (_, main, _) = Start(folder);
        var (view, vm) = Open(main);
        Setting<SliderSettingViewModel>(vm).ValueText = "20";
        vm.SelectedItem = vm.SettingPages[1].Items[0];
        Dispatcher.UIThread.RunJobs();
        var fontBox = view.GetVisualDescendants().OfType<SearchComboBox>().Single();
        // Typing filters the font list, and the last remaining entry is picked.
        fontBox.Text = "serif";
        var font = fontBox.Items.Cast<string>().Last();
        fontBox.SelectedItem = font;
        Dispatcher.UIThread.RunJobs();
        // Only Save writes the values to disk for the next Start to read.
        vm.Save(view);

        var (container, next, _) = Start(folder);
        Assert.Equal(20d, container.Resolve<ISettingsService>().GetSettingValue<double>("Editor.FontSize"));
        Assert.Equal(font, container.Resolve<ISettingsService>().GetSettingValue<string>("Editor.FontFamily"));
        (view, vm) = Open(next);
        Setting<SliderSettingViewModel>(vm).ValueText = "30";
        // Closing without saving drops the 30. The dialog goes away later, hence the polling.
        vm.Close(view);
        await Until(() => next.VirtualDialogModels.Count == 0);
        Assert.Equal(20d, container.Resolve<ISettingsService>().GetSettingValue<double>("Editor.FontSize"));
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task ResetAsksThenPutsEverySettingBackToItsDefault()
    {
        var (container, main, _) = Start();
        var (view, vm) = Open(main);
        Setting<SliderSettingViewModel>(vm).ValueText = "22";
        Setting<CheckBoxSettingViewModel>(vm).Setting.Value = false;
        vm.SelectedItem = vm.SettingPages[2].Items[0];
        Dispatcher.UIThread.RunJobs();
        var sources = view.GetVisualDescendants().OfType<TextBox>().Single(b => b.AcceptsReturn);
        sources.Text = "http://127.0.0.1:1/index.json";

        // The reset waits for the answer. It must be started, then answered with Yes, and only
        // then awaited.
        var reset = vm.ResetDialogAsync(view);
        var dialog = main.VirtualDialogModels.Last().Dialog;
        dialog.GetLogicalDescendants().OfType<Button>().First(b => Equals(b.Content, "Yes")).RaiseEvent(new RoutedEventArgs(Button.ClickEvent));
        await reset;

        var settings = container.Resolve<ISettingsService>();
        // The defaults are font size 14, line numbers shown, and the default source back in the
        // text box.
        Assert.Equal(14d, settings.GetSettingValue<double>("Editor.FontSize"));
        Assert.True(settings.GetSettingValue<bool>("Editor.ShowLineNumbers"));
        Assert.Equal("https://packages.selvotix.com/index.json", sources.Text);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public void SliderTextAndSliderStayInStepAndTextThatIsNoNumberInRangeIsRefused()
    {
        var (_, main, _) = Start();
        var slider = Setting<SliderSettingViewModel>(Open(main).Vm);

        // Text that is not a number, or is out of range, throws and leaves the value at 14.
        Assert.Throws<DataValidationException>(() => slider.ValueText = "abc");
        Assert.Throws<DataValidationException>(() => slider.ValueText = "41");
        Assert.Equal(14d, slider.Setting.Value);
        // Fractional values are taken as they are.
        slider.ValueText = "12.5";
        Assert.Equal(12.5, slider.Setting.Value);
        slider.Setting.Value = 16d;
        // Setting the value rewrites the text, so 16 shows as "16".
        Assert.Equal("16", slider.ValueText);
    }

    [Avalonia.Headless.XUnit.AvaloniaFact]
    public async Task SettingValuesReachTheEditorTheThemeAndTheAccentBrush()
    {
        var (container, main, _) = Start();
        var file = Path.Combine(NewFolder(), "a.v");
        File.WriteAllText(file, "module a; endmodule");
        var editor = (EditViewModel)(await container.Resolve<IDockService>().OpenFileAsync(file))!;
        var vm = Open(main).Vm;

        Setting<SliderSettingViewModel>(vm).ValueText = "18";
        Setting<CheckBoxSettingViewModel>(vm).Setting.Value = false;
        Setting<ComboBoxSearchSettingViewModel>(vm).Setting.Value = null;
        // Going through null first makes this a change whatever font was set before.
        Setting<ComboBoxSearchSettingViewModel>(vm).Setting.Value = "DejaVu Sans";
        Setting<ComboBoxSettingViewModel>(vm).Setting.Value = "Dark";
        Setting<ColorPickerSettingViewModel>(vm).Setting.Value = Colors.Red;

        // Values reach an editor that is already open without a save.
        Assert.Equal(18, editor.Editor.FontSize);
        Assert.False(editor.Editor.ShowLineNumbers);
        Assert.Equal("DejaVu Sans", editor.Editor.FontFamily.Name);
        Assert.Equal(ThemeVariant.Dark, Application.Current!.RequestedThemeVariant);
        Assert.Equal(Colors.Red, ((ISolidColorBrush)Application.Current.Resources["ThemeAccentBrush"]!).Color);
    }
}
