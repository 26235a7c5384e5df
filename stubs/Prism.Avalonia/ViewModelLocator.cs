// Stand-in for Prism.Avalonia's ViewModelLocator (the package is not served): only the attached
// AutoWireViewModel property that the views set. View models are always handed in by the caller,
// so the property wires nothing.
using Avalonia;
using Avalonia.Metadata;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.Mvvm")]

namespace Prism.Mvvm;

public class ViewModelLocator : AvaloniaObject
{
    public static readonly AttachedProperty<bool?> AutoWireViewModelProperty =
        AvaloniaProperty.RegisterAttached<ViewModelLocator, AvaloniaObject, bool?>("AutoWireViewModel");

    public static bool? GetAutoWireViewModel(AvaloniaObject element) => element.GetValue(AutoWireViewModelProperty);

    public static void SetAutoWireViewModel(AvaloniaObject element, bool? value) =>
        element.SetValue(AutoWireViewModelProperty, value);
}
