/*
 * Registers the search list view model as a tool docked at the bottom.
 */
using SelvoTix.Essentials.Enums;
using SelvoTix.Essentials.ViewModels;
using SelvoTix.SearchList.ViewModels;

namespace SelvoTix.SearchList;

public class SearchListModule() : ToolModule<SearchListViewModel>(DockShowLocation.Bottom);
