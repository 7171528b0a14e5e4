/*
 * Main window that owns the open project and the SpriterProjectBuilder made for it, together with
 * the selected images and effects and a collection of temporary files. Views are placed by type:
 * the document host in the middle, the list host on the left, and the properties and tool hosts on
 * the right. Setting Project disposes the old builder, clears both selections, creates a builder
 * for the new project, makes it the Document and adds it to ServiceManager. Opening a file also
 * calls Apply on the new builder; a new project does not. Dirty state is read straight from the
 * project rather than tracked through events.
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
using Cyotek.Collections;
using Cyotek.Spriter.ApplicationServices;
using Cyotek.Spriter.Ui.Commands;

namespace Cyotek.Spriter.Client
{
  /// <summary>
  /// Main window of Spriter: holds the open project, its builder (one per project, rebuilding on the
  /// project's changes), the selected images and effects and the temporary files, and hosts the views by
  /// their type (sheet, preview and CSS in the middle, the file list at the left, properties and tools at
  /// the right).
  /// </summary>
  public sealed class MainForm : ApplicationForm, ISpriterApplication
  {
    #region Constants

    /// <summary>
    /// Extension and dialog filter handed to the open and save commands; the filter is
    /// description|pattern pairs joined by bars.
    /// </summary>
    public const string ProjectExtension = "spriter";

    public const string ProjectFilter = "Spriter Projects (*.spriter)|*.spriter|All Files (*.*)|*.*";

    #endregion

    #region Fields

    /// <summary>
    /// Read-only and exposed directly, so callers change the contents; the Project setter empties
    /// both selections.
    /// </summary>
    private readonly ObservableCollection<Effect> _selectedEffects = new ObservableCollection<Effect>();

    private readonly SpriteImageCollection _selectedImages = new SpriteImageCollection();

    /// <summary>
    /// Lives as long as the form and is disposed with it.
    /// </summary>
    private readonly TempFileCollection _temporaryFiles = new TempFileCollection();

    private SpriterProject _project;

    /// <summary>
    /// One builder per project, replaced and disposed each time Project is assigned.
    /// </summary>
    private SpriterProjectBuilder _projectBuilder;

    #endregion

    #region Constructors

    public MainForm()
    {
      CommandToolStripContainer toolStrip;
      Panel sidePanel;

      toolStrip = new CommandToolStripContainer { Dock = DockStyle.Fill };
      // Inside the side panel, the Bottom tool host is added second, so it is docked first and
      // takes 260 pixels; the properties host fills the rest.
      sidePanel = new Panel { Dock = DockStyle.Right, Width = 300 };
      sidePanel.Controls.Add(new TabbedViewHost { Dock = DockStyle.Fill, ViewType = ViewerType.Properties });
      sidePanel.Controls.Add(new TabbedViewHost { Dock = DockStyle.Bottom, Height = 260, ViewType = ViewerType.Tool });
      // The Fill host is added first so that the list host (left, 340) and the side panel (right,
      // 300) are docked before it takes the middle.
      toolStrip.ContentPanel.Controls.Add(new TabbedViewHost { Dock = DockStyle.Fill, ViewType = ViewerType.Document });
      toolStrip.ContentPanel.Controls.Add(new TabbedViewHost { Dock = DockStyle.Left, Width = 340, ViewType = ViewerType.List });
      toolStrip.ContentPanel.Controls.Add(sidePanel);

      this.ClientSize = new Size(1100, 700);
      this.Controls.Add(toolStrip);
      this.ToolStripContainer = toolStrip;
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SpriterProject Project
    {
      get { return _project; }
      // Every assignment builds a new builder, even when the same project is assigned again.
      private set
      {
        // The old builder is disposed before the new one is created, so at most one builder is
        // alive.
        if (_projectBuilder != null)
        {
          _projectBuilder.Dispose();
        }

        _selectedImages.Clear();
        _selectedEffects.Clear();
        _project = value;
        _projectBuilder = new SpriterProjectBuilder(value);
        this.Document = value;

        // SpriterAddin.Project reads the project from the services (the old one is disposed there)
        ServiceManager.Current.AddService(value);
      }
    }

    public SpriterProjectBuilder ProjectBuilder => _projectBuilder;

    public ObservableCollection<Effect> SelectedEffects => _selectedEffects;

    public SpriteImageCollection SelectedImages => _selectedImages;

    public TempFileCollection TemporaryFiles => _temporaryFiles;

    /// <summary>
    /// Computed each time rather than stored; false when no project is open.
    /// </summary>
    protected override bool IsDirty
    {
      get { return _project != null && _project.IsDirty; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Builds the main menu, the main tool bar and the context menus the views ask for from the registered
    /// commands.
    /// </summary>
    public static void BuildMenus(IApplication application, ICommandManager commands)
    {
      IMenu menu;
      IToolbar toolbar;

      menu = application.MainMenu.AddMenu("File", "&File");
      // Nulls become separators: New, Open, Save, Save As, then the two export commands, then
      // Exit.
      AddItems(menu, commands, typeof(NewFileCommand), typeof(OpenFileCommand), typeof(SaveFileCommand), typeof(SaveFileAsCommand), null, typeof(ExportCommand), typeof(ExportSpriteCommand), null, typeof(ExitCommand));
      menu = application.MainMenu.AddMenu("Project", "&Project");
      // removing a watched folder needs the folder, so that is done in the folders view
      AddItems(menu, commands, typeof(AddImageFileCommand), typeof(AddImageFolderCommand), typeof(RemoveSelectedImageFilesCommand), null, typeof(AddWatchedFolderCommand), typeof(ViewFoldersListCommand), typeof(RefreshCommand), null, typeof(AddEffectCommand), typeof(DuplicateEffectCommand), typeof(RemoveEffectCommand));
      // menu, tool bar and context menu names are the ones 072 looks up (its Names.cs); the sheet view
      // inserts its zoom items before the sprite view item; the shell adds tool bar toggles to "Toolbars"
      menu = application.MainMenu.AddMenu("View", "&View");
      // The trailing null adds a separator between the view items and the three toggles that
      // follow.
      AddItems(menu, commands, typeof(ViewSpriteCommand), typeof(ViewCssCommand), typeof(ViewPreviewCommand), typeof(ViewFileListCommand), typeof(ViewEffectsCommand), typeof(ViewProjectPropertiesCommand), typeof(ViewCommentsCommand), typeof(ViewCustomFieldsCommand), typeof(ViewFoldersListCommand), null, typeof(ViewImagePropertiesCommand), typeof(ViewEffectPropertiesCommand), null);
      menu.AddToggleMenu(commands[typeof(ShowImageNamesCommand)]);
      menu.AddToggleMenu(commands[typeof(ShowImageNumbersCommand)]);
      menu.AddToggleMenu(commands[typeof(ShowPixelGridCommand)]);
      menu.AddSeparator();
      menu.AddMenu("Toolbars", "&Toolbars");
      menu.AddToggleMenu(commands[typeof(StatusBarToggleCommand)]);
      menu.AddMenuItem(commands[typeof(ThemeCommand)], Keys.None, new ThemeCommandToolStripMenuItem());
      menu.AddToggleMenu(commands[typeof(AlwaysOnTopToggleCommand)]);
      menu = application.MainMenu.AddMenu("Tools", "&Tools");
      AddItems(menu, commands, typeof(CssTemplateEditorCommand), typeof(HtmlTemplateEditorCommand), typeof(ViewOptimizationProfilesCommand), null, typeof(AddinManagerCommand));
      menu.AddMenuItem(null, Keys.None, new ExternalToolCommandToolStripMenuItem());
      AddItems(menu, commands, typeof(ExternalToolsConfigurationCommand), null, typeof(ToolsOptionsCommand));
      CommandBars.CreateHelpMenu();

      AddItems(application.ContextMenus.Add("SpriteViewContextMenu"), commands, typeof(ViewImagePropertiesCommand), typeof(RemoveSelectedImageFilesCommand), null, typeof(ExportSpriteCommand));
      AddItems(application.ContextMenus.Add("ImagesContextMenu"), commands, typeof(AddImageFileCommand), typeof(ViewImagePropertiesCommand), typeof(RemoveSelectedImageFilesCommand));
      AddItems(application.ContextMenus.Add("EffectsContextMenu"), commands, typeof(AddEffectCommand), typeof(ViewEffectPropertiesCommand), typeof(DuplicateEffectCommand), typeof(RemoveEffectCommand));
      AddItems(application.ContextMenus.Add("CssContextMenu"), commands, typeof(ViewCssOptionsCommand), typeof(CssTemplateEditorCommand));

      toolbar = application.Toolbars.Add("Main");
      toolbar.AddButton(commands[typeof(NewFileCommand)]);
      toolbar.AddButton(commands[typeof(OpenFileCommand)]);
      toolbar.AddButton(commands[typeof(SaveFileCommand)]);
      toolbar.AddSeparator();
      toolbar.AddButton(commands[typeof(AddImageFileCommand)]);
      toolbar.AddButton(commands[typeof(RemoveSelectedImageFilesCommand)]);
      // The split button needs the registered add-effect command to implement IListCommand;
      // otherwise this cast throws InvalidCastException.
      toolbar.AddSplitButton((IListCommand)commands[typeof(AddEffectCommand)]);
      toolbar.AddSeparator();
      toolbar.AddButton(commands[typeof(ExportCommand)], true);
      toolbar.AddSeparator();
      toolbar.AddButton(commands[typeof(ViewSpriteCommand)]);
      toolbar.AddButton(commands[typeof(ViewPreviewCommand)]);
    }

    /// <summary>
    /// The builder is null until a project is first set, hence the ?.; the temporary file
    /// collection always exists.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        _projectBuilder?.Dispose();
        _temporaryFiles.Dispose();
      }

      base.Dispose(disposing);
    }

    protected override bool NewFileCore()
    {
      this.Project = new SpriterProject();

      return true;
    }

    /// <summary>
    /// The project is assigned before Apply is called because the setter is what creates the
    /// builder that Apply runs on.
    /// </summary>
    protected override Task<OpenFileResult> OpenFileCoreAsync(string fileName)
    {
      this.Project = SpriterProject.LoadFrom(fileName);
      // effect images are not stored, so they are made again and the sheet laid out
      _projectBuilder.Apply();

      return Task.FromResult(OpenFileResult.Open);
    }

    protected override Task<bool> SaveFileCoreAsync(string fileName)
    {
      // Needs an open project, since _project is used directly.
      _project.Save(fileName);

      return Task.FromResult(true);
    }

    /// <summary>
    /// Same walk as the main menus use: a null adds a separator, and a type adds the command
    /// registered under it.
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

    #endregion
  }
}
