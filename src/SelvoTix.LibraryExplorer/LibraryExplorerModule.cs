using SelvoTix.Essentials.Enums;
using SelvoTix.Essentials.ViewModels;
using SelvoTix.LibraryExplorer.ViewModels;

namespace SelvoTix.LibraryExplorer;

/// <summary>
/// The library explorer, shown as a tool docked on the left side.
/// </summary>
public class LibraryExplorerModule() : ToolModule<LibraryExplorerViewModel>(DockShowLocation.Left);
