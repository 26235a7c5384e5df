using System;
using System.Reactive.Linq;
using Avalonia.Controls;
using Avalonia.Input;
using Avalonia.Markup.Xaml;
using Avalonia.Markup.Xaml.MarkupExtensions;
using Avalonia.Markup.Xaml.Styling;
using Avalonia.Media;
using Avalonia.Media.Imaging;
using Avalonia.Threading;
using SelvoTix.Essentials.Behaviors;
using SelvoTix.Essentials.Controls;
using SelvoTix.Settings.ViewModels;
using DynamicData.Binding;

namespace SelvoTix.Settings.Views;

public partial class ApplicationSettingsView : FlexibleWindow
{
    public ApplicationSettingsView()
    {
        InitializeComponent();

        //Ensure node is scrolled into view (due to only being able to handle 1 event at a time)
        TreeView.WhenValueChanged(t => t.SelectedItem)
            .Throttle(TimeSpan.FromMilliseconds(50))
            .Subscribe(x =>
            {
                // Only setting groups appear in the right-hand list; selecting a page has nothing
                // to scroll to.
                if (x is not SettingsCollectionViewModel) return;
                // Throttle raises values on a timer thread, so the list is touched only through
                // the UI dispatcher.
                Dispatcher.UIThread.Post(() =>
                {
                    SettingsList.ScrollIntoView(x);
                    //ContainerFromItem to bypass the possibility that the container is not visible in the virtualizing panel
                    SettingsList.ContainerFromItem(x)?.Classes.Remove("Highlight");
                    // Removed first, so a group already highlighted gets its highlight applied
                    // again.
                    SettingsList.ContainerFromItem(x)?.Classes.Add("Highlight");
                });
            });
    }
}
