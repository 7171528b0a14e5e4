using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.Web.Crawler;
using Cyotek.Windows.Forms;

namespace Cyotek.SitemapCreator.Client
{
  /// <summary>
  /// Main window of the sitemap creator: holds the open project and the sitemap creator that
  /// crawls it, and hosts the add-ins' views.
  /// </summary>
  public sealed class MainForm : ApplicationForm, ISitemapCreatorApplication
  {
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
      this.Project = new SitemapCreatorProject();
    }

    #endregion

    #region Properties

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
        _sitemapCreator.Settings = value;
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
      menu = application.MainMenu.AddMenu("Project", "&Project");
      AddItems(menu, commands, typeof(CreateSitemapsCommand));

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
      return MessageWindow.Show("Cancel the current operation?", this.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
    }

    protected override bool NewFileCore()
    {
      this.Project = new SitemapCreatorProject();

      return true;
    }

    protected override Task<OpenFileResult> OpenFileCoreAsync(string fileName)
    {
      SitemapCreatorProject project;

      project = SitemapCreatorProject.Read(fileName);
      project.FileName = fileName;
      this.Project = project;

      return Task.FromResult(OpenFileResult.Open);
    }

    protected override Task<bool> SaveFileCoreAsync(string fileName)
    {
      _project.FileName = fileName;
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

    #endregion
  }
}
