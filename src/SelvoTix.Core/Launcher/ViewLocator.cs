using Avalonia.Controls;
using Avalonia.Controls.Templates;

namespace SelvoTix.Core.Launcher;

/// <summary>Finds the view of a view model by name: <c>X.ViewModels.YViewModel</c> is shown by <c>X.Views.YView</c>.</summary>
public class ViewLocator : IDataTemplate
{
    private static Type? ViewType(object? data) =>
        data?.GetType() is { FullName: { } name } type && name.Contains("ViewModel")
            ? type.Assembly.GetType(name.Replace("ViewModel", "View"))
            : null;

    public bool Match(object? data) => ViewType(data) != null;

    public Control? Build(object? data)
    {
        var view = (Control)Activator.CreateInstance(ViewType(data)!)!;
        view.DataContext = data;
        return view;
    }
}
