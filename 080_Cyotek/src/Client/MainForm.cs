using System;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.Web.Crawler;
using Cyotek.Web.Crawler.Ui.Commands;
using Cyotek.WebCopy.ApplicationServices;

namespace Cyotek.WebCopy.Client
{
  /// <summary>
  /// Main window of WebCopy: holds the open project and the copier working on it (both registered as
  /// services for the crawler commands and views) and hosts the views of 077 and the add-ins.
  /// </summary>
  public sealed class MainForm : ApplicationForm, IWebCopyApplication
  {
    #region Fields

    private WebCopyProject _project;

    private WebsiteCopier _websiteCopier;

    #endregion

    #region Constructors

    public MainForm()
    {
      CommandToolStripContainer toolStrip;

      toolStrip = new CommandToolStripContainer { Dock = DockStyle.Fill };
      toolStrip.ContentPanel.Controls.Add(new TabbedViewHost { Dock = DockStyle.Fill, ViewType = ViewerType.Tool | ViewerType.UserInterface });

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

      menu = application.MainMenu.AddMenu("fileToolStripMenuItem", "&File");
      AddItems(menu, commands, typeof(NewFileCommand), typeof(OpenFileCommand), typeof(SaveFileCommand), typeof(SaveFileAsCommand), null, typeof(CopyWebsiteCommand), null, typeof(ExitCommand));
      menu = application.MainMenu.AddMenu("Project", "&Project");
      AddItems(menu, commands, typeof(SettingsUriCommand), typeof(SettingsSaveFolderCommand), null, typeof(ProjectPropertiesCommand), typeof(OpenSaveFolderCommand));
      menu = application.MainMenu.AddMenu("Map", "&Map");
      AddItems(menu, commands, typeof(ViewLinkMapCommand), typeof(ExportLinkMapToCsvCommand), typeof(ClearLinkMapCommand));
      menu = application.MainMenu.AddMenu("View", "&View");
      menu.AddMenu("Toolbars", "&Toolbars");
      application.MainMenu.AddMenu("toolsToolStripMenuItem", "&Tools");
      application.MainMenu.AddMenu("Plugins", "P&lugins");

      toolbar = application.Toolbars.Add("Standard");
      toolbar.AddButton(commands[typeof(OpenFileCommand)]);
      toolbar.AddButton(commands[typeof(SaveFileCommand)]);
      toolbar.AddSeparator();
      toolbar.AddButton(commands[typeof(CopyWebsiteCommand)]);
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
        this.CopiedWebsite?.Invoke(this, new CopiedWebsiteEventArgs());
      }
    }

    private void SetProject(WebCopyProject project)
    {
      if (_websiteCopier != null)
      {
        _websiteCopier.CopiedWebsite -= this.CopiedWebsiteHandler;
      }

      _project = project;
      _websiteCopier = new WebsiteCopier(project);
      _websiteCopier.CopiedWebsite += this.CopiedWebsiteHandler;
      this.Document = project;

      // read by the crawler commands (CrawlerCommand.Settings) and views; replacing them disposes the old ones
      ServiceManager.Current.AddService<WebCrawlerProject>(project);
      ServiceManager.Current.AddService<WebCrawler>(_websiteCopier);
    }

    #endregion
  }
}
