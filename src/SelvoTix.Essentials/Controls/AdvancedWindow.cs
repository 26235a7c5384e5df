using System.Reactive.Linq;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Media.Imaging;
using SelvoTix.Essentials.Converters;

namespace SelvoTix.Essentials.Controls;

/// <summary>
/// The desktop window of the app. Given a <see cref="FlexibleWindow"/>, it takes over that content's
/// window settings and reports its closing back to it.
/// </summary>
public class AdvancedWindow : Window
{
    public AdvancedWindow(FlexibleWindow? content = null)
    {
        if (OperatingSystem.IsLinux()) Classes.Add("PlatformLinux");
        if (content == null) return;

        content.Host = this;
        Content = content;
        Bind(TitleProperty, content.GetObservable(FlexibleWindow.TitleProperty)
            .CombineLatest(content.GetObservable(FlexibleWindow.ShowTitleProperty), (title, show) => show ? title : null));
        if (SharedConverters.PathToBitmapConverter.Convert(content.Icon, typeof(Bitmap), null,
                System.Globalization.CultureInfo.InvariantCulture) is Bitmap icon)
            Icon = new WindowIcon(icon);
        if (!double.IsNaN(content.PrefWidth)) Width = content.PrefWidth;
        if (!double.IsNaN(content.PrefHeight)) Height = content.PrefHeight;
        SizeToContent = content.SizeToContent;
        WindowStartupLocation = content.WindowStartupLocation;
        SystemDecorations = content.SystemDecorations;
        ExtendClientAreaToDecorationsHint = content.ExtendClientAreaToDecorationsHint;
        CanResize = content.CanResize;
        Bind(BackgroundProperty, content.GetObservable(FlexibleWindow.WindowBackgroundProperty).Where(b => b != null));

        Opened += (_, _) => content.AttachedToHost();
        Deactivated += (_, _) =>
        {
            if (content.CloseOnDeactivated && IsVisible) Close();
        };
        Closed += (_, _) => content.OnClosed();
    }
}
