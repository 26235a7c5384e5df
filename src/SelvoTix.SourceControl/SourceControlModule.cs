/*
 * Registers the source control view model as a tool shown on the left.
 */
using SelvoTix.Essentials.Enums;
using SelvoTix.Essentials.ViewModels;
using SelvoTix.SourceControl.ViewModels;

namespace SelvoTix.SourceControl;

public class SourceControlModule() : ToolModule<SourceControlViewModel>(DockShowLocation.Left);
