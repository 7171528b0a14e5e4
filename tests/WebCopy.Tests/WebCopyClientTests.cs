/*
 * Drives the WebCopy main form, its commands and its viewers against a local HttpListener site.
 * The tests cover copying, the new-project wizard, the project-properties dialog, the sitemap view
 * and the tool bar boxes. The constructor picks a free port and starts the listener. It also
 * points settings at an INI file beside a per-test temp folder, and registers fresh settings,
 * viewer and command services on the process-wide service manager. Each test then builds its form
 * through CreateForm, opens a project or runs a command, and checks what the project, form or
 * viewers show. Dispose closes the listener and removes the folder and INI file.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Cyotek;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.Web.Crawler;
using Cyotek.Web.Crawler.Ui;
using Cyotek.Web.Crawler.Ui.Commands;
using Cyotek.Web.Crawler.Ui.Settings;
using Cyotek.Web.Crawler.Ui.Viewers;
using Cyotek.WebCopy;
using Cyotek.WebCopy.ApplicationServices;
using Cyotek.WebCopy.Client;
using Cyotek.WebCopy.Wizards.Commands;
using Cyotek.Windows.Forms.Wizard;
using Xunit;

namespace WebCopy.Tests
{
  /// <summary>
  /// The WebCopy GUI (080): the main form as the program registers it (not shown), its commands and views.
  /// </summary>
  public class WebCopyClientTests : IDisposable
  {
    #region Fields

    /// <summary>
    /// Per-test temp path used as the save folder, with an .ini sibling for settings; the
    /// constructor doesn't create it, so Dispose checks it exists before deleting it.
    /// </summary>
    private readonly string _folder;

    /// <summary>
    /// Serves the test site at _root through CrawlerUiTests.Serve, which is handed the listener
    /// itself as its state.
    /// </summary>
    private readonly HttpListener _listener;

    /// <summary>
    /// Base address, ending in a slash as HttpListener prefixes must; every project Uri and
    /// expected link is built on it.
    /// </summary>
    private readonly string _root;

    #endregion

    #region Constructors

    public WebCopyClientTests()
    {
      _root = "http://127.0.0.1:" + CrawlerUiTests.GetFreePort() + "/";
      _folder = Path.Combine(Path.GetTempPath(), "webcopy-client-" + Guid.NewGuid().ToString("N"));
      _listener = new HttpListener();
      _listener.Prefixes.Add(_root);
      _listener.Start();
      _listener.BeginGetContext(CrawlerUiTests.Serve, _listener);

      // Settings go to an INI file named after the temp folder, so each test's settings stay
      // separate and Dispose can delete them.
      SettingsKey.DefaultSettings = new IniSettingsKey(_folder + ".ini");

      // one service manager a process; each test gets new services
      if (ServiceManager.Current == null)
      {
        // Constructing the manager is what makes ServiceManager.Current usable below; the instance
        // isn't kept anywhere else.
        new ServiceManager(StartupMode.Silent | StartupMode.ApplicationSettings);
      }

      ServiceManager.Current.AddService<AppSettings>(new CrawlerAppSettings());
      ServiceManager.Current.AddService<IViewerManager>(new ViewerManager());
      ServiceManager.Current.AddService<ICommandManager>(new CommandManager());
      // The two settings commands are registered up front because the tool bar test looks them up
      // by type in the command manager.
      ServiceManager.Current.CommandManager.Add(new SettingsUriCommand());
      ServiceManager.Current.CommandManager.Add(new SettingsSaveFolderCommand());
    }

    #endregion

    #region Methods

    public void Dispose()
    {
      // File.Delete doesn't throw for a missing file, so the INI needs no Exists check, unlike the
      // folder.
      _listener.Close();

      if (Directory.Exists(_folder))
      {
        Directory.Delete(_folder, true);
      }

      File.Delete(_folder + ".ini");
    }

    /// <summary>
    /// Runs CopyWebsiteCommand from code against a project opened on the form. It then checks that
    /// the project became the WebCrawlerProject service, CopiedWebsite fired, a page was saved and
    /// the results viewer lists two entries.
    /// </summary>
    [Fact]
    public void CopyWebsiteCommand_CopiesTheOpenProjectAndListsTheResults()
    {
      MainForm form;
      WebCopyProject project;
      CopyWebsiteCommand command;
      CrawlResultsViewer results;
      bool copied;

      copied = false;
      // The results viewer is added after CreateForm, so both it and the site browser are
      // registered when the copy runs.
      results = new CrawlResultsViewer();

      using (form = this.CreateForm())
      {
        ServiceManager.Current.ViewerManager.Add(results);
        command = new CopyWebsiteCommand();
        // The command is initialized with the same container the form and services were registered
        // in, before it executes.
        command.Initialize(StartupMode.Silent, ServiceManager.Current.Container);

        // the wizard hands its project to the application like this
        project = new WebCopyProject { Uri = _root, SaveFolder = _folder, CreateFolderForDomain = false };
        ((IWebCopyApplication)form).OpenFile(project);
        ((IWebCopyApplication)form).CopiedWebsite += (sender, e) => copied = true;

        // The asserts run straight after Execute returns, so they expect the copy to have finished
        // by then.
        command.Execute(CommandSource.Code);

        // Assert.Same: the opened instance itself must be the project service, not an equal one.
        Assert.Same(project, ServiceManager.Current.GetService<WebCrawlerProject>());
        Assert.True(copied);
        // The failure message lists the files that were saved, to show what name the page got
        // instead.
        Assert.True(File.Exists(Path.Combine(_folder, "a,b.html")), string.Join(", ", Directory.GetFiles(_folder)));
        // Interface is cast to ResultsListView to reach its inner ListView, whose items are the
        // listed results.
        Assert.Equal(2, ((ResultsListView)results.Interface).ListView.Items.Count);
      }
    }

    /// <summary>
    /// Execute is called on the UI thread, so the wizard can only be filled in by a Windows Forms
    /// timer whose Tick events run in the message loop while the wizard is open.
    /// </summary>
    [Fact]
    public void NewProjectWizard_OpensTheProjectItsPagesDescribe()
    {
      MainForm form;
      Timer driver;

      // the save folder with the project's domain folder, empty: the folder page has nothing to ask
      Directory.CreateDirectory(Path.Combine(_folder, "127.0.0.1"));

      using (form = this.CreateForm())
      using (driver = new Timer { Interval = 100 })
      {
        // a user: the address, the folder and an exclusion on the pages that ask for them, Next to the end, Finish
        driver.Tick += (sender, e) =>
        {
          WizardForm wizard;

          // Null before the wizard opens and after it closes; those ticks do nothing.
          wizard = Application.OpenForms.OfType<WizardForm>().FirstOrDefault();

          if (wizard != null)
          {
            // SetText only touches visible controls, so each name takes effect only on the page
            // showing that box.
            SetText(wizard, "_uriTextBox", _root);
            SetText(wizard, "_folderPathTextBox", _folder);
            SetText(wizard, "_patternsTextBox", "private");

            ((Button)wizard.AcceptButton).PerformClick();
          }
        };
        // Started before Execute, so ticks are already running when the wizard appears.
        driver.Start();

        new NewProjectWizardCommand().Execute(CommandSource.Code);

        // Read back through the form's Project after the wizard closes; the exclusion typed as
        // "private" is expected as a rule keyed by that pattern with Exclude.
        Assert.Equal(_root, ((IWebCopyApplication)form).Project.Uri);
        Assert.Equal(_folder, ((IWebCopyApplication)form).Project.SaveFolder);
        Assert.Equal(RuleOption.Exclude, ((IWebCopyApplication)form).Project.Rules["private"].Options);
      }
    }

    /// <summary>
    /// Raises the option-dialog event on the form directly, with the key the project properties
    /// use. A handler adds a Sitemap category, and the Sitemap assert can pass only if that handler
    /// sees the name "Web Crawler" and a "Tasks" category for this request.
    /// </summary>
    [Fact]
    public void ProjectProperties_ShowTheCrawlerPagesWithTheAddinsTasks()
    {
      MainForm form;
      OptionDialogInitializationEventArgs args;

      using (form = this.CreateForm())
      {
        // what the sitemap add-in (091) does with the dialog it knows as "Web Crawler"
        ((IApplication)form).OptionDialogInitializing += (sender, e) =>
        {
          if (e.Name == "Web Crawler")
          {
            e.Categories["Tasks"].Children.Add(new SettingsCategory { Text = "Sitemap" });
          }
        };
        args = new OptionDialogInitializationEventArgs("ProjectOptionsCommand.CategoryOverride");

        ((IApplication)form).NotifyOptionDialogInitializing(args);

        // One top-level category more than the crawler's own tree; Sitemap sits under Tasks, so it
        // isn't counted at this level.
        Assert.Equal(WebCrawlerOptionPages.CreatePropertiesTree().Count + 1, args.Categories.Count);
        Assert.Equal("Sitemap", args.Categories["Tasks"].Children[0].Text);
      }
    }

    /// <summary>
    /// Copies the site first with WebsiteCopier so the project has results, then opens it on a new
    /// form and checks the site browser tree.
    /// </summary>
    [Fact]
    public void SitemapView_ShowsThePagesOfTheOpenProject()
    {
      MainForm form;
      WebCopyProject project;
      TreeView tree;

      project = new WebCopyProject { Uri = _root, SaveFolder = _folder, CreateFolderForDomain = false };

      using (WebsiteCopier copier = new WebsiteCopier(project))
      {
        copier.CopyWebsite(project, false);
      }

      using (form = this.CreateForm())
      {
        ((IWebCopyApplication)form).OpenFile(project);
        // The viewer added by CreateForm is looked up by name; its Interface is the TreeView.
        tree = (TreeView)ServiceManager.Current.ViewerManager["SiteBrowserViewer"].Interface;

        // Nodes under the first node are named by absolute address, _root plus the saved page's
        // path.
        Assert.Contains(tree.Nodes[0].Nodes.Cast<TreeNode>(), node => node.Name == _root + "a,b.html");
      }
    }

    /// <summary>
    /// Tool bar boxes built before a project opens must show the opened project's address and pass
    /// edits back into that project.
    /// </summary>
    [Fact]
    public void ToolbarBoxes_SetTheAddressAndFolderOfTheOpenProject()
    {
      MainForm form;
      WebCopyProject project;

      using (form = this.CreateForm())
      {
        project = new WebCopyProject { Uri = _root };

        // the boxes are on the tool bar before a project is opened
        using (CommandTextBox address = new CommandTextBox((ITextCommand)ServiceManager.Current.CommandManager[typeof(SettingsUriCommand)]))
        using (CommandTextBox folder = new CommandTextBox((ITextCommand)ServiceManager.Current.CommandManager[typeof(SettingsSaveFolderCommand)]))
        {
          ((IWebCopyApplication)form).OpenFile(project);

          // OpenFile pushed the project's address into the box bound to SettingsUriCommand.
          Assert.Equal(_root, address.Text);

          address.Text = _root + "sub/";
          folder.Text = _folder;
        }

        // Edits typed into the boxes reached the open project through their commands, checked
        // after the boxes are disposed.
        Assert.Equal(_root + "sub/", project.Uri);
        Assert.Equal(_folder, project.SaveFolder);
      }
    }

    /// <summary>
    /// Find with true searches all descendants of parent, and the Visible filter skips boxes on
    /// wizard pages that aren't showing.
    /// </summary>
    private static void SetText(Control parent, string name, string text)
    {
      foreach (Control control in parent.Controls.Find(name, true).Where(control => control.Visible))
      {
        control.Text = text;
      }
    }

    /// <summary>
    /// Registers the form as the IApplication service and adds a new SiteBrowserViewer, which the
    /// sitemap test looks up by that name; callers dispose the form.
    /// </summary>
    private MainForm CreateForm()
    {
      MainForm form;

      form = new MainForm();
      ServiceManager.Current.AddService<IApplication>(form);
      ServiceManager.Current.ViewerManager.Add(new SiteBrowserViewer());

      return form;
    }

    #endregion
  }
}
