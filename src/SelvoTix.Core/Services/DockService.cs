/*
 * Builds one dock layout and opens tools and documents in it. The layout has a left tool dock
 * beside a centre that stacks the document area above a bottom tool dock. Tools are remembered by
 * id together with their home dock, so a closed tool can be put back. Files are matched by full
 * path, so each file opens in one tab. CurrentDocument follows the document area's active
 * dockable. The nested factory holds back the closing of a changed editor until the user answers
 * whether to save.
 */
using Avalonia;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Dock.Model.Avalonia;
using Dock.Model.Avalonia.Controls;
using Dock.Model.Avalonia.Core;
using Dock.Model.Controls;
using Dock.Model.Core;
using SelvoTix.Core.Launcher;
using SelvoTix.Core.ViewModels.DockViews;
using SelvoTix.Essentials.Enums;
using SelvoTix.Essentials.Services;
using SelvoTix.Essentials.ViewModels;
using IDockService = SelvoTix.Essentials.Services.IDockService;

namespace SelvoTix.Core.Services;

/// <summary>
/// The dock layout: tools left and at the bottom, documents in the middle. Each dockable carries its view
/// model as Context and, as Content, the view that the view locator finds for it.
/// </summary>
public partial class DockService : ObservableObject, IDockService
{
    private readonly Factory _factory;
    private readonly IWindowService _windowService;
    private readonly ISettingsService _settings;
    private readonly DocumentDock _documents;
    /// <summary>
    /// The two tool docks, keyed by where a tool asks to be shown.
    /// </summary>
    private readonly Dictionary<DockShowLocation, ToolDock> _toolDocks = new();
    /// <summary>
    /// Tool id to its dockable and the dock it returns to when shown again.
    /// </summary>
    private readonly Dictionary<string, (Tool Dockable, ToolDock Home)> _tools = new();

    /// <summary>
    /// Null when no document is active or the active one has no ExtendedDocument context.
    /// </summary>
    [ObservableProperty] private ExtendedDocument? _currentDocument;

    public DockService(IWindowService windowService, ISettingsService settings, WelcomeScreenViewModel welcome)
    {
        _windowService = windowService;
        _settings = settings;
        // The factory gets this service so its save prompt can use the window service.
        _factory = new DocumentFactory(this);
        _documents = new DocumentDock { Id = "Documents", IsCollapsable = false, CanCreateDocument = false, CanCloseLastDockable = true };
        _toolDocks[DockShowLocation.Left] = new ToolDock { Id = "Left", Proportion = 0.2, Alignment = Alignment.Left };
        _toolDocks[DockShowLocation.Bottom] = new ToolDock { Id = "Bottom", Proportion = 0.3, Alignment = Alignment.Bottom };
        // Every dock starts with an empty list from the factory and may be emptied completely.
        foreach (var dock in new DockBase[] { _documents, _toolDocks[DockShowLocation.Left], _toolDocks[DockShowLocation.Bottom] })
        {
            dock.VisibleDockables = _factory.CreateList<IDockable>();
            dock.IsCollapsable = false;
            dock.CanCloseLastDockable = true;
        }
        // Vertical split: documents on top, the bottom tool dock below with a 0.3 proportion.
        var center = new ProportionalDock
        {
            Orientation = Orientation.Vertical,
            VisibleDockables = _factory.CreateList<IDockable>(_documents, new ProportionalDockSplitter(), _toolDocks[DockShowLocation.Bottom])
        };
        // Horizontal split: the left tool dock with a 0.2 proportion, then the centre.
        var main = new ProportionalDock
        {
            Orientation = Orientation.Horizontal,
            VisibleDockables = _factory.CreateList<IDockable>(_toolDocks[DockShowLocation.Left], new ProportionalDockSplitter(), center)
        };
        var root = _factory.CreateRootDock();
        root.IsCollapsable = false;
        root.VisibleDockables = _factory.CreateList<IDockable>(main);
        root.ActiveDockable = root.DefaultDockable = main;
        _factory.InitLayout(root);
        Layout = root;
        // Each change of the active document, including to null, updates CurrentDocument and
        // raises its change notification.
        _documents.GetObservable(DockBase.ActiveDockableProperty).Subscribe(d => CurrentDocument = d?.Context as ExtendedDocument);
        // The welcome screen is the first document, so CurrentDocument starts as its view model.
        AddDocument(welcome);
    }

    public IRootDock? Layout { get; }

    public void RegisterTool(ExtendedTool tool, DockShowLocation location)
    {
        // The view is built once, here, by ViewLocator from the tool view model's type.
        var dockable = new Tool { Id = tool.Id, Title = tool.Title, Context = tool, Content = new ViewLocator().Build(tool) };
        var home = _toolDocks[location];
        // Registering the same id again replaces the stored entry.
        _tools[tool.Id] = (dockable, home);
        _windowService.RegisterMenuItem("_View", new MenuItemViewModel(tool.Title) { Command = new RelayCommand(() => Show(tool.Id)) });
        _factory.AddDockable(home, dockable);
        // Re-activates the home dock's first dockable, so an earlier tool in that dock stays in
        // front of the one just added.
        _factory.SetActiveDockable(home.VisibleDockables![0]);
    }

    public void Show(string toolId)
    {
        var (dockable, home) = _tools[toolId];
        // A tool is added back to its home only when no dock lists it, for example after it was
        // closed. A tool moved to another dock is simply activated there.
        if (dockable.Owner is not IDock { VisibleDockables: { } shown } || !shown.Contains(dockable)) _factory.AddDockable(home, dockable);
        Activate(dockable);
    }

    public async Task<ExtendedDocument?> OpenFileAsync(string fullPath, int line = 0)
    {
        // Normalised first, so a relative path and the absolute path of the same file match one
        // open tab.
        fullPath = Path.GetFullPath(fullPath);
        var document = _documents.VisibleDockables!.FirstOrDefault(d => (d.Context as ExtendedDocument)?.FullPath == fullPath);
        if (document == null)
        {
            // A missing file returns null and opens nothing.
            if (!File.Exists(fullPath)) return null;
            document = AddDocument(new EditViewModel(fullPath, await File.ReadAllTextAsync(fullPath), _settings));
        }
        Activate(document);
        // Lines count from 1; 0 or less leaves the caret where it is.
        if (line > 0) (document.Context as EditViewModel)?.GoToLine(line);
        return document.Context as ExtendedDocument;
    }

    private IDockable AddDocument(ExtendedDocument viewModel)
    {
        var document = new Document
            { Id = viewModel.Id, Title = viewModel.Title, Context = viewModel, Content = new ViewLocator().Build(viewModel) };
        _factory.AddDockable(_documents, document);
        Activate(document);
        return document;
    }

    private void Activate(IDockable dockable)
    {
        _factory.SetActiveDockable(dockable);
        // Focus is set only when the dockable has an owning dock.
        if (dockable.Owner is IDock owner) _factory.SetFocusedDockable(owner, dockable);
    }

    /// <summary>Asks to save a changed editor before it closes.</summary>
    private class DocumentFactory(DockService service) : Factory
    {
        /// <summary>
        /// The dockable whose close the user has already answered, so that close passes through
        /// once.
        /// </summary>
        private IDockable? _confirmed;

        public override bool OnDockableClosing(IDockable? dockable)
        {
            // The close of a changed editor is cancelled while the prompt runs in the background.
            // Unchanged editors and other dockables close normally.
            if (dockable != _confirmed && dockable?.Context is EditViewModel { IsDirty: true } editor)
            {
                _ = ConfirmAsync(dockable, editor);
                return false;
            }
            return base.OnDockableClosing(dockable);
        }

        private async Task ConfirmAsync(IDockable dockable, EditViewModel editor)
        {
            // Either answer closes the editor; No discards the changes.
            if (await service._windowService.ShowYesNoAsync("Save changes", $"Save the changes of {editor.Title}?")) editor.Save();
            // Set just around CloseDockable, so OnDockableClosing lets this one close through,
            // then cleared.
            _confirmed = dockable;
            CloseDockable(dockable);
            _confirmed = null;
        }
    }
}
