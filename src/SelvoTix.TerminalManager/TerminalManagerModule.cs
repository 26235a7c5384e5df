/*
 * Registers the terminal view model as a tool shown at the bottom.
 */
using SelvoTix.Essentials.Enums;
using SelvoTix.Essentials.ViewModels;
using SelvoTix.TerminalManager.ViewModels;

namespace SelvoTix.TerminalManager;

public class TerminalManagerModule() : ToolModule<TerminalManagerViewModel>(DockShowLocation.Bottom);
