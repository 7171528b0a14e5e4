/*
 * Main window that keeps the active project, the editor tool, and the selected segment and slice,
 * and raises a change event for each through the form's Events list. Setting ActiveProject moves
 * the dirty-tracking subscription to the new project, makes it the form's Document and clears both
 * selections before raising its own event, so listeners get the selection events first.
 * NewFileCore, OpenFileCoreAsync and SaveFileCoreAsync do their work synchronously and return
 * already completed tasks. BuildMenus is static and fills the menus, context menus and tool bar of
 * an IApplication from a command manager indexed by command type.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using Cyotek.Slicr.ApplicationServices;
using Cyotek.Slicr.ApplicationServices.Commands;
using Cyotek.Slicr.Ui;

namespace Cyotek.Slicr.Client
{
  /// <summary>
  /// Main window of Slicr: holds the active project, tool and selection, and hosts the project
  /// editor (document) and project properties views.
  /// </summary>
  public sealed class MainForm : ApplicationForm, ISlicrApplication
  {
    #region Static Fields

    /// <summary>
    /// Keys into the Events list, one object per event, so the four events share one list without
    /// clashing; only their identity matters.
    /// </summary>
    private static readonly object _eventActiveProjectChanged = new object();

    private static readonly object _eventActiveToolChanged = new object();

    private static readonly object _eventSelectedSegmentChanged = new object();

    private static readonly object _eventSelectedSliceChanged = new object();

    #endregion

    #region Fields

    /// <summary>
    /// Kept so the setter can detach PropertyChanged from the previous project before switching.
    /// </summary>
    private SlicrProject _activeProject;

    private SegmentEditorTool _activeTool;

    /// <summary>
    /// Reset to null whenever ActiveProject is assigned.
    /// </summary>
    private Segment _selectedSegment;

    private Slice _selectedSlice;

    #endregion

    #region Constructors

    public MainForm()
    {
      CommandToolStripContainer toolStrip;

      // The Fill host is added before the Left host because WinForms docks from the last-added
      // control back. The properties host therefore takes its 390 pixels first, and the document
      // host fills what remains.
      toolStrip = new CommandToolStripContainer { Dock = DockStyle.Fill };
      toolStrip.ContentPanel.Controls.Add(new TabbedViewHost { Dock = DockStyle.Fill, ViewType = ViewerType.Document });
      toolStrip.ContentPanel.Controls.Add(new TabbedViewHost { Dock = DockStyle.Left, Width = 390, ViewType = ViewerType.Properties });

      this.ClientSize = new Size(1100, 720);
      this.Controls.Add(toolStrip);
      this.ToolStripContainer = toolStrip;

      // the segment editor writes its readouts to these
      this.StatusBar.AddLabel("Notification", string.Empty);
      this.StatusBar.AddLabel("Position", string.Empty);
      this.StatusBar.AddLabel("Dimensions", string.Empty);
    }

    #endregion

    #region Events

    /// <summary>
    /// Handlers are stored in the Component.Events list under the static keys, and RaiseEvent reads
    /// them back from there.
    /// </summary>
    public event EventHandler ActiveProjectChanged
    {
      add { this.Events.AddHandler(_eventActiveProjectChanged, value); }
      remove { this.Events.RemoveHandler(_eventActiveProjectChanged, value); }
    }

    public event EventHandler ActiveToolChanged
    {
      add { this.Events.AddHandler(_eventActiveToolChanged, value); }
      remove { this.Events.RemoveHandler(_eventActiveToolChanged, value); }
    }

    public event EventHandler SelectedSegmentChanged
    {
      add { this.Events.AddHandler(_eventSelectedSegmentChanged, value); }
      remove { this.Events.RemoveHandler(_eventSelectedSegmentChanged, value); }
    }

    public event EventHandler SelectedSliceChanged
    {
      add { this.Events.AddHandler(_eventSelectedSliceChanged, value); }
      remove { this.Events.RemoveHandler(_eventSelectedSliceChanged, value); }
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SlicrProject ActiveProject
    {
      get { return _activeProject; }
      // There is no equality check, so assigning the same project again still reattaches the
      // handler, syncs IsDirty, clears the selections and raises ActiveProjectChanged.
      set
      {
        // Detached first so that later edits to the old project no longer change this form's dirty
        // flag.
        if (_activeProject != null)
        {
          _activeProject.PropertyChanged -= this.ProjectPropertyChangedHandler;
        }

        _activeProject = value;
        this.Document = value;

        // With a null project, IsDirty keeps whatever value it had.
        if (value != null)
        {
          value.PropertyChanged += this.ProjectPropertyChangedHandler;
          this.IsDirty = value.IsDirty;
        }

        // The selections belong to the old project. Each setter raises its own event only if its
        // value was not already null, and both run before ActiveProjectChanged.
        this.SelectedSegment = null;
        this.SelectedSlice = null;
        this.RaiseEvent(_eventActiveProjectChanged);
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SegmentEditorTool ActiveTool
    {
      get { return _activeTool; }
      set
      {
        // Raises an event only on a real change; assigning the current tool again does nothing.
        if (_activeTool != value)
        {
          _activeTool = value;
          this.RaiseEvent(_eventActiveToolChanged);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Segment SelectedSegment
    {
      get { return _selectedSegment; }
      set
      {
        if (_selectedSegment != value)
        {
          _selectedSegment = value;
          this.RaiseEvent(_eventSelectedSegmentChanged);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Slice SelectedSlice
    {
      get { return _selectedSlice; }
      set
      {
        if (_selectedSlice != value)
        {
          _selectedSlice = value;
          this.RaiseEvent(_eventSelectedSliceChanged);
        }
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Builds the main menu, the tool bar and the editor's context menus from the registered
    /// commands.
    /// </summary>
    public static void BuildMenus(IApplication application, ICommandManager commands)
    {
      IMenu menu;
      IToolbar toolbar;

      // AddMenu takes a key name and a caption in which the & marks the access key.
      menu = application.MainMenu.AddMenu("File", "&File");
      // A null in the list becomes a separator in AddItems, so File reads New, Open, separator,
      // Save, Save As, separator, Exit.
      AddItems(menu, commands, typeof(NewProjectWizardCommand), typeof(OpenFileCommand), null, typeof(SaveFileCommand), typeof(SaveFileAsCommand), null, typeof(ExitCommand));
      menu = application.MainMenu.AddMenu("Edit", "&Edit");
      AddItems(menu, commands, typeof(DeleteSelectedItemCommand), typeof(ExcludeSelectedItemCommand), typeof(SelectedItemPropertiesCommand), null, typeof(CombineSegmentsCommand), typeof(ExpandSegmentsCommand), null, typeof(NudgeUpCommand), typeof(NudgeDownCommand), typeof(NudgeLeftCommand), typeof(NudgeRightCommand), null, typeof(IncreaseWidthCommand), typeof(DecreaseWidthCommand), typeof(IncreaseHeightCommand), typeof(DecreaseHeightCommand));
      menu = application.MainMenu.AddMenu("View", "&View");
      AddItems(menu, commands, typeof(ViewProjectEditorCommand), typeof(ViewTemplateEditorCommand), typeof(ViewProjectPropertiesCommand), typeof(ViewProjectExplorerCommand), typeof(ViewCustomFieldsCommand), typeof(ViewProjectCommentsCommand), null);
      // These view options are added as toggle items, one per command, instead of going through
      // AddItems.
      foreach (Type type in new[] { typeof(ShowImageCommand), typeof(ShowPixelGridCommand), typeof(ShowSliceNamesCommand), typeof(ShowSliceIndexesCommand), typeof(ShowConnectionsCommand), typeof(ShowIntersectionsCommand), typeof(HighlightSlicesCommand) })
      {
        menu.AddToggleMenu(commands[type]);
      }
      menu.AddSeparator();
      // ApplicationForm adds a toggle per tool bar here
      menu.AddMenu("Toolbars", "&Toolbars");
      menu.AddToggleMenu(commands[typeof(StatusBarToggleCommand)]);
      // The theme entry is built from its own menu item class rather than the default one.
      menu.AddMenuItem(commands[typeof(ThemeCommand)], Keys.None, new ThemeCommandToolStripMenuItem());
      menu.AddToggleMenu(commands[typeof(AlwaysOnTopToggleCommand)]);
      menu = application.MainMenu.AddMenu("Project", "&Project");
      AddItems(menu, commands, typeof(AddSlicesWizardCommand), typeof(SliceImageCommand), typeof(SaveSelectedSliceCommand), null, typeof(SelectSegmentToolCommand), typeof(DrawSegmentToolCommand), typeof(DrawRectangleToolCommand));
      menu = application.MainMenu.AddMenu("Tools", "&Tools");
      AddItems(menu, commands, typeof(AddinManagerCommand));
      // A menu item with no command sits between the add-in manager and the external tools
      // configuration entries.
      menu.AddMenuItem(null, Keys.None, new ExternalToolCommandToolStripMenuItem());
      AddItems(menu, commands, typeof(ExternalToolsConfigurationCommand), null, typeof(ToolsOptionsCommand));
      CommandBars.CreateHelpMenu();

      // Each context menu is registered under a name and then filled the same way as the main
      // menus, with nulls as separators.
      AddItems(application.ContextMenus.Add("Project Explorer/Slice"), commands, typeof(ExcludeSelectedItemCommand), typeof(SaveSelectedSliceCommand), null, typeof(SelectedItemPropertiesCommand));
      AddItems(application.ContextMenus.Add("Project Explorer/Segment"), commands, typeof(DeleteSelectedItemCommand), typeof(ExcludeSelectedItemCommand), null, typeof(SelectedItemPropertiesCommand));

      // Tool bar buttons are added one by one; AddSeparator splits file commands, drawing tools
      // and slicing commands into groups.
      toolbar = application.Toolbars.Add("Standard");
      toolbar.AddButton(commands[typeof(NewProjectWizardCommand)]);
      toolbar.AddButton(commands[typeof(OpenFileCommand)]);
      toolbar.AddButton(commands[typeof(SaveFileCommand)]);
      toolbar.AddSeparator();
      toolbar.AddButton(commands[typeof(SelectSegmentToolCommand)]);
      toolbar.AddButton(commands[typeof(DrawSegmentToolCommand)]);
      toolbar.AddButton(commands[typeof(DrawRectangleToolCommand)]);
      toolbar.AddSeparator();
      toolbar.AddButton(commands[typeof(AddSlicesWizardCommand)]);
      toolbar.AddButton(commands[typeof(SliceImageCommand)]);
    }

    /// <summary>
    /// Always succeeds. Assigning the project also clears selections and raises
    /// ActiveProjectChanged.
    /// </summary>
    protected override bool NewFileCore()
    {
      this.ActiveProject = new SlicrProject();

      return true;
    }

    /// <summary>
    /// Loading runs on the calling thread, so the returned task has already completed.
    /// </summary>
    protected override Task<OpenFileResult> OpenFileCoreAsync(string fileName)
    {
      this.ActiveProject = SlicrProject.LoadProject(fileName);

      return Task.FromResult(OpenFileResult.Open);
    }

    /// <summary>
    /// Needs an active project, since _activeProject is used directly.
    /// </summary>
    protected override Task<bool> SaveFileCoreAsync(string fileName)
    {
      _activeProject.Save(fileName);

      return Task.FromResult(true);
    }

    /// <summary>
    /// Walks the types in order: a null adds a separator, and any other type adds the item for the
    /// command registered under that type. A list ending in null, as View's does, leaves a trailing
    /// separator before the items added next.
    /// </summary>
    private static void AddItems(IMenu menu, ICommandManager commands, params Type[] types)
    {
      foreach (Type type in types)
      {
        if (type == null)
        {
          menu.AddSeparator();
        }
        else
        {
          menu.AddMenuItem(commands[type]);
        }
      }
    }

    /// <summary>
    /// Any property change, whichever property it is, copies the project's IsDirty flag to the
    /// form.
    /// </summary>
    private void ProjectPropertyChangedHandler(object sender, PropertyChangedEventArgs e)
    {
      this.IsDirty = _activeProject.IsDirty;
    }

    /// <summary>
    /// Events[key] is null when no handler was added, so the ?. makes raising with no listeners a
    /// no-op.
    /// </summary>
    private void RaiseEvent(object key)
    {
      (this.Events[key] as EventHandler)?.Invoke(this, EventArgs.Empty);
    }

    #endregion
  }
}
