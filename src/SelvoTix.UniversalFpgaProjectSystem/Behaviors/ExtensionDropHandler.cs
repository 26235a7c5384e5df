/*
 * Lets a drag move a connected extension onto another connector. Validate accepts only an
 * extension dropped on a connector that holds no extension and whose type equals the extension's
 * connector kind. Execute checks again and hands the move to the board model of the extension's
 * current connector.
 */
using Avalonia.Input;
using Avalonia.Xaml.Interactions.DragAndDrop;
using SelvoTix.UniversalFpgaProjectSystem.Models;

namespace SelvoTix.UniversalFpgaProjectSystem.Behaviors;

/// <summary>A connected extension dropped onto a free connector of its kind moves there.</summary>
public class ExtensionDropHandler : DropHandlerBase
{
    /// <summary>
    /// A drop on the extension's own connector is refused, because that connector is not empty.
    /// </summary>
    public override bool Validate(object? sender, DragEventArgs e, object? sourceContext, object? targetContext, object? state) =>
        sourceContext is FpgaExtensionModel extension && targetContext is InterfaceModel { ConnectedExtensionViewModel: null } connector &&
        connector.Interface.Type == extension.Definition.Connector;

    public override bool Execute(object? sender, DragEventArgs e, object? sourceContext, object? targetContext, object? state)
    {
        if (!Validate(sender, e, sourceContext, targetContext, state)) return false;
        ((FpgaExtensionModel)sourceContext!).InterfaceModel.FpgaModel.MoveExtension((FpgaExtensionModel)sourceContext, (InterfaceModel)targetContext!);
        return true;
    }
}
