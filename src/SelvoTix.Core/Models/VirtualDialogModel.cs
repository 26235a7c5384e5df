using CommunityToolkit.Mvvm.Input;
using SelvoTix.Essentials.Controls;

namespace SelvoTix.Core.Models;

/// <summary>A dialog shown inside the main view.</summary>
public class VirtualDialogModel(FlexibleWindow dialog)
{
    public FlexibleWindow Dialog { get; } = dialog;

    public RelayCommand Close { get; } = new(dialog.Close);
}
