using System;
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
using Cyotek.Web.Crawler.Ui.Settings;
using Cyotek.WebCopy.ApplicationServices;
using Cyotek.WebCopy.ApplicationServices.Commands;
using Cyotek.WebCopy.Wizards.Commands;
using Cyotek.Windows.Forms;
using Cyotek.Windows.Forms.IndirectUi;

namespace Cyotek.WebCopy.Client
{
  /// <summary>
  /// Main window of WebCopy: holds the open project and the copier working on it (both registered as
  /// services for the crawler commands and views) and hosts the views of 077 and the add-ins.
  /// </summary>
  public sealed class MainForm : ApplicationForm, IWebCopyApplication
  {
    #region Constants

    private const string CrawlResultsViewName = "CrawlResultsViewer";

    private const string ProjectOptionsGroupName = "ProjectOptionsCommand.CategoryOverride";

    private const string SettingsOptionsName = "Settings";

    private const string SiteBrowserViewName = "SiteBrowserViewer";

    private const string WebCrawlerOptionsName = "Web Crawler";

    #endregion

    #region Fields

    private WebCopyProject _project;

    private readonly TabbedViewHost _viewHost;

    private WebsiteCopier _websiteCopier;

    #endregion

    #region Constructors

    public MainForm()
    {
      CommandToolStripContainer toolStrip;

      toolStrip = new CommandToolStripContainer { Dock = DockStyle.Fill };
      _viewHost = new TabbedViewHost { Dock = DockStyle.Fill, ViewType = ViewerType.Tool | ViewerType.UserInterface };
      toolStrip.ContentPanel.Controls.Add(_viewHost);

      this.ClientSize = new Size(1000, 640);
      this.Controls.Add(toolStrip);
      this.ToolStripContainer = toolStrip;
    }

    #endregion

    #region Events

    public event EventHandler<CopiedWebsiteEventArgs> CopiedWebsite;

    #endregion

    #region Properties

    public WebCopyProject Project => _project;

    public WebsiteCopier WebsiteCopier => _websiteCopier;

    /// <summary>
    /// The project keeps the flag itself (its property changes set it, saving clears it).
    /// </summary>
    protected override bool IsDirty
    {
      get { return _project != null && _project.IsDirty; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Builds the main menu and the tool bars from the registered commands.
    /// </summary>
    public static void BuildMenus(IApplication application, ICommandManager commands)
    {
      IMenu menu;
      IToolbar toolbar;
      ResultsListView results;
      System.Windows.Forms.ListView list;
      SiteBrowserTreeView tree;

      menu = application.MainMenu.AddMenu("fileToolStripMenuItem", "&File");
      AddItems(menu, commands, typeof(NewFileCommand), typeof(OpenFileCommand), typeof(SaveFileCommand), typeof(SaveFileAsCommand), null, typeof(CopyWebsiteCommand), null, typeof(NewProjectWizardCommand), null, typeof(ExitCommand));
      menu = application.MainMenu.AddMenu("Project", "&Project");
      AddItems(menu, commands, typeof(ProjectPropertiesCommand), typeof(ProjectSettingsEditorCommand), null, typeof(CopySettingsEditorCommand), typeof(InclusionExclusionSettingsEditorCommand), typeof(RulesEditorCommand), typeof(AdditionalHostsEditorCommand), typeof(DomainAliasesEditorCommand), typeof(FormsEditorCommand), typeof(CaptureFormCommand), typeof(UserAgentEditorCommand), typeof(ProxySettingsCommand), null, typeof(OpenSaveFolderCommand), typeof(OpenSiteInBrowserCommand));
      menu = application.MainMenu.AddMenu("Map", "&Map");
      AddItems(menu, commands, typeof(ViewLinkMapCommand), typeof(ViewWebsiteSizeCommand), typeof(ExportLinkMapToCsvCommand), null, typeof(ReportListCommand), null, typeof(RemoveMissingLinksCommand), typeof(ClearLinkMapCommand));
      menu.AddToggleMenu(commands[typeof(ShowExcludedItemsCommand)]);
      menu = application.MainMenu.AddMenu("View", "&View");
      menu.AddMenu("Toolbars", "&Toolbars");
      menu.AddToggleMenu(commands[typeof(StatusBarToggleCommand)]);
      menu.AddMenuItem(commands[typeof(ThemeCommand)], Keys.None, new ThemeCommandToolStripMenuItem());
      menu.AddToggleMenu(commands[typeof(AlwaysOnTopToggleCommand)]);
      menu.AddSeparator();
      menu.AddToggleMenu(commands[typeof(AutoScrollToggleCommand)]);
      menu = application.MainMenu.AddMenu("toolsToolStripMenuItem", "&Tools");
      AddItems(menu, commands, typeof(TestRulesCommand), typeof(TestUrlCommand), null, typeof(AddinManagerCommand));
      menu.AddMenuItem(null, Keys.None, new ExternalToolCommandToolStripMenuItem());
      AddItems(menu, commands, typeof(ExternalToolsConfigurationCommand), null, typeof(ToolsOptionsCommand));
      application.MainMenu.AddMenu("Plugins", "P&lugins");
      CommandBars.CreateHelpMenu();

      // the crawl results' context menu: the list commands for the selected addresses
      results = (ResultsListView)application.Views[CrawlResultsViewName].Interface;
      list = results.ListView;
      menu = application.ContextMenus.Add("CrawlResultsContextMenu", "Crawl results");
      menu.AddMenuItem(commands.Add(new UriListOpenUrlCommand("UriListOpenUrl", list)));
      menu.AddMenuItem(commands.Add(new UriListOpenLocalFileCommand("UriListOpenLocalFile", list)));
      menu.AddMenuItem(commands.Add(new UriListOpenLocalFolderCommand("UriListOpenLocalFolder", list)));
      menu.AddMenuItem(commands.Add(new UriListEditLocalFileCommand("UriListEditLocalFile", list)));
      menu.AddSeparator();
      menu.AddMenuItem(commands.Add(new UriListAddRuleCommand("UriListAddRule", list)));
      menu.AddSeparator();
      menu.AddMenuItem(commands.Add(new ListViewCopyCommand("UriListCopy", list)));
      menu.AddMenuItem(commands.Add(new ListViewExportCommand("UriListExport", list)));
      menu.AddSeparator();
      menu.AddMenuItem(commands.Add(new UriListLinkMapCommand("UriListLinkMap", list)));
      menu.AddMenuItem(commands.Add(new UriListViewSizeCommand("UriListViewSize", list)));
      menu.AddSeparator();
      menu.AddMenuItem(commands.Add(new UriListLinkPropertiesCommand("UriListLinkProperties", list)));
      results.ContextMenuStrip = (ContextMenuStrip)menu;

      // the sitemap's context menu: the same commands for the selected page or folder
      tree = (SiteBrowserTreeView)application.Views[SiteBrowserViewName].Interface;
      menu = application.ContextMenus.Add("SiteBrowserContextMenu", "Sitemap");
      menu.AddMenuItem(commands.Add(new UriNodeOpenUrlCommand("UriNodeOpenUrl", tree)));
      menu.AddMenuItem(commands.Add(new UriNodeOpenLocalFileCommand("UriNodeOpenLocalFile", tree)));
      menu.AddMenuItem(commands.Add(new UriNodeOpenLocalFolderCommand("UriNodeOpenLocalFolder", tree)));
      menu.AddMenuItem(commands.Add(new UriNodeEditLocalFileCommand("UriNodeEditLocalFile", tree)));
      menu.AddSeparator();
      menu.AddMenuItem(commands.Add(new UriNodeAddRuleCommand("UriNodeAddRule", tree)));
      menu.AddToggleMenu(commands.Add(new UriNodeAutoRuleCommand("UriNodeAutoRule", tree)));
      menu.AddSeparator();
      menu.AddMenuItem(commands.Add(new UriNodeCopyUrlCommand("UriNodeCopyUrl", tree)));
      menu.AddSeparator();
      menu.AddMenuItem(commands.Add(new UriNodeLinkMapCommand("UriNodeLinkMap", tree)));
      menu.AddSeparator();
      menu.AddMenuItem(commands.Add(new UriNodeLinkPropertiesCommand("UriNodeLinkProperties", tree)));
      tree.ContextMenuStrip = (ContextMenuStrip)menu;

      toolbar = application.Toolbars.Add("Standard");
      toolbar.AddButton(commands[typeof(NewProjectWizardCommand)]);
      toolbar.AddButton(commands[typeof(OpenFileCommand)]);
      toolbar.AddButton(commands[typeof(SaveFileCommand)]);
      toolbar.AddSeparator();
      toolbar.AddButton(commands[typeof(CopyWebsiteCommand)]);
      toolbar = application.Toolbars.Add("Project");
      AddTextBox(toolbar, (ITextCommand)commands[typeof(SettingsUriCommand)], 300);
      AddTextBox(toolbar, (ITextCommand)commands[typeof(SettingsSaveFolderCommand)], 250);
      toolbar.AddButton(commands[typeof(BrowseSaveFolderCommand)]);
      toolbar = application.Toolbars.Add("MapToolbar");
      toolbar.AddButton(commands[typeof(ViewLinkMapCommand)]);
      toolbar.AddButton(commands[typeof(ClearLinkMapCommand)]);
    }

    public void OpenFile(WebCopyProject project)
    {
      this.SetProject(project);
      this.OnOpenFile(null);
    }

    protected override bool NewFileCore()
    {
      this.SetProject(new WebCopyProject());

      return true;
    }

    /// <summary>
    /// Answers Tools > Options with the program's settings pages, and the project properties (077's project option
    /// commands) with the crawler's pages and a Tasks page; the add-ins add their pages to these under the name they
    /// know.
    /// </summary>
    protected override void OnOptionDialogInitializing(OptionDialogInitializationEventArgs e)
    {
      if (e.Name == SettingsOptionsName)
      {
        // Tools > Options embeds these pages; built anew each time so they show the current settings
        ServiceManager.Current.AddService(new UiSettingGroupPageCollection { SettingsPages.CreateGeneralPage(), SettingsPages.CreateAppearancePage(), SettingsPages.CreateNotificationPage(), SettingsPages.CreateProductFeedbackPage(), new EmbeddedWebBrowserPage() });
      }
      else if (e.Name == ProjectOptionsGroupName)
      {
        foreach (SettingsCategory category in WebCrawlerOptionPages.CreatePropertiesTree())
        {
          e.Categories.Add(category);
        }

        e.Categories.Add(new SettingsCategory { Name = "Tasks", Text = "Tasks", EditorType = typeof(MessageOptionPanel) });

        e = new OptionDialogInitializationEventArgs(WebCrawlerOptionsName) { Categories = e.Categories };
      }

      base.OnOptionDialogInitializing(e);
    }

    protected override Task<OpenFileResult> OpenFileCoreAsync(string fileName)
    {
      this.SetProject(WebCopyProject.Read(fileName));

      return Task.FromResult(OpenFileResult.Open);
    }

    protected override Task<bool> SaveFileCoreAsync(string fileName)
    {
      _project.Write(fileName);

      return Task.FromResult(true);
    }

    /// <summary>
    /// Hosts a text command on a tool bar: its text as a label, then a box that edits its value.
    /// </summary>
    private static void AddTextBox(IToolbar toolbar, ITextCommand command, int width)
    {
      toolbar.AddLabel(command.Text);
      ((System.Windows.Forms.ToolStrip)toolbar).Items.Add(new CommandTextBoxHost(command, width));
    }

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
    /// Raised on the copier's thread; the add-ins' handlers run on the UI thread.
    /// </summary>
    private void CopiedWebsiteHandler(object sender, EventArgs e)
    {
      if (this.IsHandleCreated && this.InvokeRequired)
      {
        this.BeginInvoke(new EventHandler(this.CopiedWebsiteHandler), sender, e);
      }
      else
      {
        this.StatusText = string.Empty;
        ((IViewerInterface)ServiceManager.Current.ViewerManager[SiteBrowserViewName].Interface).RequestRefresh();
        this.CopiedWebsite?.Invoke(this, new CopiedWebsiteEventArgs());
      }
    }

    /// <summary>
    /// Raised on the copier's thread; the crawl results are brought to the front as the copy starts.
    /// </summary>
    private void CopyingWebsiteHandler(object sender, EventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new EventHandler(this.CopyingWebsiteHandler), sender, e);
      }
      else
      {
        _viewHost.SetView(ServiceManager.Current.ViewerManager[CrawlResultsViewName]);
      }
    }

    private void SetProject(WebCopyProject project)
    {
      if (_websiteCopier != null)
      {
        _websiteCopier.CopiedWebsite -= this.CopiedWebsiteHandler;
        _websiteCopier.CopyingWebsite -= this.CopyingWebsiteHandler;
      }

      _project = project;
      _websiteCopier = new WebsiteCopier(project);
      _websiteCopier.CopiedWebsite += this.CopiedWebsiteHandler;
      _websiteCopier.CopyingWebsite += this.CopyingWebsiteHandler;
      this.Document = project;

      // read by the crawler commands (CrawlerCommand.Settings) and views; replacing them disposes the old ones
      ServiceManager.Current.AddService<WebCrawlerProject>(project);
      ServiceManager.Current.AddService<WebCrawler>(_websiteCopier);

      // the tool bar's address and folder boxes show the project's
      ((ITextCommand)this.CommandManager[typeof(SettingsUriCommand)]).Value = project.Uri;
      ((ITextCommand)this.CommandManager[typeof(SettingsSaveFolderCommand)]).Value = project.SaveFolder;
    }

    #endregion

    #region Nested Types

    /// <summary>
    /// Tool bar item holding a text command's box, as wide as given; the width is given as the preferred size, the
    /// only size a control host on a tool strip keeps under Mono, and the box fills the item.
    /// </summary>
    private sealed class CommandTextBoxHost : ToolStripControlHost
    {
      #region Fields

      private readonly int _width;

      #endregion

      #region Constructors

      public CommandTextBoxHost(ITextCommand command, int width)
        : base(new CommandTextBox(command))
      {
        _width = width;
      }

      #endregion

      #region Methods

      public override Size GetPreferredSize(Size constrainingSize)
      {
        return new Size(_width, base.GetPreferredSize(constrainingSize).Height);
      }

      protected override void OnBoundsChanged()
      {
        base.OnBoundsChanged();

        this.Control.Size = this.Bounds.Size;
      }

      #endregion
    }

    #endregion
  }
}
