/*
 * Main window of the sitemap creator. It keeps one SitemapCreator for its whole life and swaps the
 * SitemapCreatorProject that creator works on. Every project change goes through the Project
 * setter, which the constructor, NewFileCore and OpenFileCoreAsync all use. The setter points the
 * creator at the project, marks the crawl as not done, registers the project as a
 * WebCrawlerProject service and makes it the Document. OnOptionDialogInitializing fills the
 * options dialog by group name. BuildMenus builds the menus and the tool bar once the commands are
 * registered.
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
using Cyotek.ApplicationServices.Windows.Forms.Settings;
using Cyotek.Web.Crawler;
using Cyotek.Web.Crawler.Ui;
using Cyotek.Web.Crawler.Ui.Commands;
using Cyotek.Windows.Forms;
using Cyotek.Windows.Forms.IndirectUi;

namespace Cyotek.SitemapCreator.Client
{
  /// <summary>
  /// Main window of the sitemap creator: holds the open project and the sitemap creator that
  /// crawls it, and hosts the add-ins' views.
  /// </summary>
  public sealed class MainForm : ApplicationForm, ISitemapCreatorApplication
  {
    #region Constants

    // the group of Tools > Options (ToolsOptionsCommand)
    private const string ApplicationOptionsGroupName = "Settings";

    // the group of 077's project option commands (ProjectOptionsCommand)
    private const string ProjectOptionsGroupName = "ProjectOptionsCommand.CategoryOverride";

    #endregion

    #region Fields

    private readonly ReportDefinitionCollection _reports;

    private readonly SitemapCreator _sitemapCreator;

    private SitemapCreatorProject _project;

    #endregion

    #region Constructors

    public MainForm()
    {
      CommandToolStripContainer toolStrip;

      toolStrip = new CommandToolStripContainer { Dock = DockStyle.Fill };
      toolStrip.ContentPanel.Controls.Add(new TabbedViewHost { Dock = DockStyle.Fill, ViewType = ViewerType.Document });
      toolStrip.ContentPanel.Controls.Add(new TabbedViewHost { Dock = DockStyle.Bottom, Height = 260, ViewType = ViewerType.Bottom });

      this.ClientSize = new Size(900, 640);
      this.Controls.Add(toolStrip);
      this.ToolStripContainer = toolStrip;

      _reports = new ReportDefinitionCollection();

      // commands and add-ins read the creator and the project from the services
      _sitemapCreator = new SitemapCreator();
      ServiceManager.Current.AddService(_sitemapCreator);
      // The creator must exist before Project is set, because the setter writes to it.
      this.Project = new SitemapCreatorProject();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Hides the inherited IsDirty with one that reads and writes it unchanged.
    /// CreateSitemapsCommand sets it through the application after a run.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public new bool IsDirty
    {
      get { return base.IsDirty; }
      set { base.IsDirty = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SitemapCreatorProject Project
    {
      get { return _project; }
      set
      {
        _project = value;
        // The project object itself serves as the creator's settings.
        _sitemapCreator.Settings = value;
        // the crawl of the previous project is not this one's
        _sitemapCreator.IsAnalyzed = false;
        // Registered under WebCrawlerProject on each change, so a service lookup by that type
        // reaches the project just set.
        ServiceManager.Current.AddService<WebCrawlerProject>(value);
        this.Document = value;
      }
    }

    public ReportDefinitionCollection Reports
    {
      get { return _reports; }
    }

    public string SelectedProviderName { get; set; }

    public bool Silent { get; set; }

    public SitemapCreator SitemapCreator
    {
      get { return _sitemapCreator; }
    }

    public bool UseProgressDialog { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// Builds the main menu and the tool bar from the registered commands.
    /// </summary>
    public static void BuildMenus(IApplication application, ICommandManager commands)
    {
      IMenu menu;
      IToolbar toolbar;

      menu = application.MainMenu.AddMenu("File", "&File");
      AddItems(menu, commands, typeof(NewFileCommand), typeof(OpenFileCommand), null, typeof(SaveFileCommand), typeof(SaveFileAsCommand), null, typeof(ExitCommand));
      menu = application.MainMenu.AddMenu("View", "&View");
      // ApplicationForm adds a toggle per tool bar here
      menu.AddMenu("Toolbars", "&Toolbars");
      menu.AddToggleMenu(commands[typeof(StatusBarToggleCommand)]);
      menu.AddMenuItem(commands[typeof(ThemeCommand)], Keys.None, new ThemeCommandToolStripMenuItem());
      menu.AddToggleMenu(commands[typeof(AlwaysOnTopToggleCommand)]);
      menu = application.MainMenu.AddMenu("Project", "&Project");
      AddItems(menu, commands, typeof(CreateSitemapsCommand), null, typeof(ProjectPropertiesCommand));
      // add-ins put their tools first
      menu = application.MainMenu.AddMenu("Tools", "&Tools");
      AddItems(menu, commands, typeof(AddinManagerCommand));
      menu.AddMenuItem(null, Keys.None, new ExternalToolCommandToolStripMenuItem());
      AddItems(menu, commands, typeof(ExternalToolsConfigurationCommand), null, typeof(ToolsOptionsCommand));
      CommandBars.CreateHelpMenu();

      toolbar = application.Toolbars.Add("Standard");
      toolbar.AddButton(commands[typeof(NewFileCommand)]);
      toolbar.AddButton(commands[typeof(OpenFileCommand)]);
      toolbar.AddButton(commands[typeof(SaveFileCommand)]);
      toolbar.AddSeparator();
      toolbar.AddButton(commands[typeof(CreateSitemapsCommand)]);
    }

    public void ClearStatus()
    {
      this.StatusText = string.Empty;
    }

    public bool ConfirmCancelAction()
    {
      // True only when the user answers Yes; any other answer means go on.
      return MessageWindow.Show("Cancel the current operation?", this.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
    }

    protected override bool NewFileCore()
    {
      // Always succeeds. Going through the setter also resets IsAnalyzed for the fresh project.
      this.Project = new SitemapCreatorProject();

      return true;
    }

    protected override void OnOptionDialogInitializing(OptionDialogInitializationEventArgs e)
    {
      // Chooses by e.Name. The application group gets a general settings page added as a service.
      // The project group has its Categories replaced by the crawler's property tree plus a
      // Sitemap Providers node. Other names pass straight to the base, which runs last and so sees
      // the filled arguments.
      if (e.Name == ApplicationOptionsGroupName)
      {
        // ApplicationForm embeds these pages, read from the settings as they are now
        ServiceManager.Current.AddService(new UiSettingGroupPageCollection { SettingsPages.CreateGeneralPage() });
      }
      else if (e.Name == ProjectOptionsGroupName)
      {
        SettingsCategory providers;

        providers = new SettingsCategory { EditorType = typeof(ProvidersSettingsEditor), Text = "Sitemap Providers" };

        // The providers node gets one child per registered provider settings category and is
        // edited with ProvidersSettingsEditor.
        foreach (SettingsCategory category in SitemapProviderBase.RegisteredSettings)
        {
          providers.Children.Add(category);
        }

        e.Categories = WebCrawlerOptionPages.CreatePropertiesTree();
        // Added after the crawler tree, so the providers node comes last.
        e.Categories.Add(providers);
      }

      base.OnOptionDialogInitializing(e);
    }

    protected override Task<OpenFileResult> OpenFileCoreAsync(string fileName)
    {
      SitemapCreatorProject project;

      // Read failures are not caught here, and in that case the current project stays in place.
      project = SitemapCreatorProject.Read(fileName);
      project.FileName = fileName;
      this.Project = project;

      // Always Open once Read has returned.
      return Task.FromResult(OpenFileResult.Open);
    }

    protected override Task<bool> SaveFileCoreAsync(string fileName)
    {
      // The path is stored before writing, so a Save As points the project at the new file even if
      // Write then fails.
      _project.FileName = fileName;
      _project.Write(fileName);

      return Task.FromResult(true);
    }

    private static void AddItems(IMenu menu, ICommandManager commands, params Type[] types)
    {
      // A null in types adds a separator; any other type adds that command's item, in array order.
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
