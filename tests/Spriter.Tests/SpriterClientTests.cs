/*
 * Drives the Spriter main form and its services in-process. Start builds the services, the
 * program's start-up and the form once, through a static Lazy, and every test in the class shares
 * the result. Only the temp folder is per instance. Tests open projects made by CreateProjectFile
 * and then act through commands, the export dialog, an option page and the add-in, checking the
 * exported CSS and PNG, the project's images or which views are active. Because Start creates the
 * settings store once, a setting saved by one test, such as the optipng path, is still there for
 * the tests that run after it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cyotek;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using Cyotek.Spriter;
using Cyotek.Spriter.Addin.OptiPNG;
using Cyotek.Spriter.ApplicationServices;
using Cyotek.Spriter.Client;
using Cyotek.Spriter.Ui;
using Cyotek.Spriter.Ui.Commands;
using Cyotek.Spriter.Ui.Views;
using Cyotek.Windows.Forms.IndirectUi;
using Xunit;

namespace Spriter.Tests
{
  /// <summary>
  /// The Spriter GUI: its main form started the way the program starts it (without blocking in Application.Run),
  /// a 072 command and the OptiPNG add-in acting on an opened project.
  /// </summary>
  public class SpriterClientTests : IDisposable
  {
    #region Fields

    /// <summary>
    /// Static, so the form and the process-wide ServiceManager are created on first use and reused
    /// for the rest of the run. If Start throws, Lazy caches the exception and every later access
    /// to Value rethrows it.
    /// </summary>
    private static readonly Lazy<MainForm> _form = new Lazy<MainForm>(Start);

    /// <summary>
    /// Per-instance folder for the test images, the project file and the export output.
    /// </summary>
    private readonly string _folder;

    #endregion

    #region Constructors

    public SpriterClientTests()
    {
      _folder = Path.Combine(Path.GetTempPath(), "spriter-client-tests-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(_folder);
    }

    #endregion

    #region Test Methods

    [Fact]
    public void MainForm_StartsWithANewProjectAndItsViews()
    {
      MainForm form;

      form = _form.Value;

      Assert.True(form.Visible);
      Assert.NotNull(form.Project);
      // The form's project is the same object that is registered as the SpriterProject service.
      Assert.Same(form.Project, ServiceManager.Current.GetService<SpriterProject>());
      Assert.NotNull(ServiceManager.Current.ViewerManager["Cyotek.Spriter.ViewFile.Image"].Interface);
      Assert.NotNull(((IApplication)form).Toolbars["Main"]);

      // Tools > Options shows the framework's pages (the splash screen setting is on General), Spriter's and the add-in's
      Assert.NotEqual(-1, ((IApplication)form).MainMenu.MenuItems["Tools"].GetIndexOf(ServiceManager.Current.CommandManager[typeof(ToolsOptionsCommand)]));
      // Intersect keeps the order of its first sequence, so this checks both that all three pages
      // are present and that they appear in this order among all the pages.
      Assert.Equal(new[] { "General", "Images", "OptiPNG" }, ServiceManager.Current.GetService<UiSettingGroupPageCollection>().Select(p => p.Name).Intersect(new[] { "General", "Images", "OptiPNG" }));
    }

    [Fact]
    public void OptiPngAddin_OptimisesTheExportedSheet()
    {
      ISpriterApplication application;
      long exportedSize;

      application = _form.Value;
      // The add-in reads the path of the optipng binary from settings, so this test needs the
      // binary at that path.
      ServiceManager.Current.Settings.SaveSetting("OptiPNGPath", "/usr/bin/optipng");
      Assert.True(application.OpenFile(this.CreateProjectFile()));
      // Optimisation is switched on for this project only, through its add-in settings.
      application.Project.AddinSettings["OptiPNG.Optimize"] = "True";
      exportedSize = 0;
      // The length is read inside the handler, so the comparison below relies on ExportedFile
      // firing before the add-in rewrites the PNG. For any file not ending in .png, such as the
      // CSS, the previous value is kept.
      application.ProjectBuilder.ExportedFile += (sender, e) => exportedSize = e.FileName.EndsWith(".png") ? new FileInfo(e.FileName).Length : exportedSize;

      Assert.True(application.ProjectBuilder.Export().Success);

      // optipng rewrites the sheet of four flat colours smaller, as a palette image (colour type 3)
      Assert.True(new FileInfo(application.Project.ExportOptions.ImageFileName).Length < exportedSize);
      // In a PNG, byte 25 is the IHDR colour type: 8 signature bytes, 4 for the chunk length, 4
      // for its type, 4 each for width and height, then bit depth at offset 24.
      Assert.Equal(3, File.ReadAllBytes(application.Project.ExportOptions.ImageFileName)[25]);
    }

    [Fact]
    public void ExportDialog_StartsWithTheProjectsNamesAndExportMakesTheirFolder()
    {
      ISpriterApplication application;
      string fileName;

      application = _form.Value;
      fileName = this.CreateProjectFile();
      Assert.True(application.OpenFile(fileName));
      // Both names are cleared so that the dialog has to fill them in.
      application.Project.ExportOptions.ImageFileName = null;
      application.Project.ExportOptions.CssFileName = null;

      // Only constructing and disposing the dialog, without showing it, is enough to set the
      // defaults checked below.
      using (new ExportDialog(application.Project.ExportOptions))
      {
      }

      // The defaults come from the project file name: icons.spriter in the folder becomes
      // icons.png and icons.css.
      Assert.Equal(Path.ChangeExtension(fileName, "png"), application.Project.ExportOptions.ImageFileName);
      Assert.Equal(Path.ChangeExtension(fileName, "css"), application.Project.ExportOptions.CssFileName);

      // The "out" subfolder does not exist yet, so Export has to create it for the file to appear.
      application.Project.ExportOptions.ImageFileName = Path.Combine(_folder, "out", "sheet.png");
      Assert.True(application.ProjectBuilder.Export().Success);
      Assert.True(File.Exists(application.Project.ExportOptions.ImageFileName));
    }

    [Fact]
    public void ImagesOptionsPage_SetsTheMasksAFolderIsAddedWith()
    {
      UiSettingEditorOptionPanel page;
      SpriterProject project;

      // Reading Value forces Start to run, so the services and the Images page exist before the
      // page is initialised.
      Assert.NotNull(_form.Value);
      this.CreateProjectFile();
      page = new UiSettingEditorOptionPanel();
      page.Initialize(ServiceManager.Current.Container, "Images");
      ((TextBox)ServiceManager.Current.GetService<UiSettingGroupPageCollection>()["Images"].Groups[0].Settings[0].Editor).Text = "*.png";
      page.WriteSettings();
      project = new SpriterProject();

      // The folder holds the four PNGs and icons.spriter. The *.png mask admits only the four
      // images, and each class name comes from its file name.
      project.AddImages(new[] { _folder });

      Assert.Equal(new[] { "blue", "green", "orange", "red" }, project.Images.Select(i => i.ClassName).OrderBy(n => n));
    }

    [Fact]
    public void RemoveSelectedImageFilesCommand_TakesTheSelectedImageOffTheSheet()
    {
      ISpriterApplication application;
      string css;

      application = _form.Value;
      Assert.True(application.OpenFile(this.CreateProjectFile()));
      // The command acts on the application's current selection, so green is selected first.
      application.SelectedImages.Add(application.Project.Images.Single(i => i.ClassName == "green"));

      ServiceManager.Current.CommandManager[typeof(RemoveSelectedImageFilesCommand)].Execute(CommandSource.Other);
      // Export is run again so the CSS on disk reflects the removal.
      application.ProjectBuilder.Export();

      css = File.ReadAllText(application.Project.ExportOptions.CssFileName);
      // The remaining images keep their order: red, green, blue, orange with green removed.
      Assert.Equal(new[] { "red", "blue", "orange" }, application.Project.Images.Select(i => i.ClassName));
      // Checking for ".green" targets the class selector, which the removal should drop from the
      // CSS.
      Assert.DoesNotContain(".green", css);
      Assert.Contains(".orange", css);
    }

    [Fact]
    public void ViewCommands_ShowTheCssFieldsFoldersAndOptimizeViews()
    {
      IApplication application;
      IViewerManager views;

      application = _form.Value;
      views = application.Views;
      Assert.True(application.OpenFile(this.CreateProjectFile()));
      ((ISpriterApplication)application).Project.Folders.Add(_folder);

      // Each pair is a command and the view it should bring to the front. The views are looked up
      // by document type or by name.
      foreach (Tuple<Type, IViewer> item in new[]
                                            {
                                              Tuple.Create(typeof(ViewCssCommand), views[typeof(CssDocument)]),
                                              Tuple.Create(typeof(ViewCustomFieldsCommand), views["Cyotek.Spriter.Ui.Views.ProjectCustomFields"]),
                                              Tuple.Create(typeof(ViewFoldersListCommand), views["Cyotek.Spriter.Ui.Views.ProjectFolders"]),
                                              Tuple.Create(typeof(ViewOptimizeCommand), views["View.OptimizeOutput"])
                                            })
      {
        ServiceManager.Current.CommandManager[item.Item1].Execute(CommandSource.MenuItem);

        Assert.True(application.IsViewActive(item.Item2));
      }

      // The folders view holds a single ListBox, whose only item is the folder added above.
      Assert.Equal(new object[] { _folder }, views["Cyotek.Spriter.Ui.Views.ProjectFolders"].Interface.Controls.OfType<ListBox>().Single().Items.Cast<object>());
    }

    #endregion

    #region Methods

    /// <summary>
    /// Only the per-instance folder is removed here. The form and the settings file made by Start
    /// are not.
    /// </summary>
    public void Dispose()
    {
      Directory.Delete(_folder, true);
    }

    /// <summary>
    /// The services ServicesApplication.Initialize sets up (it reads the entry exe, which the test host is not),
    /// then the program's own start, then the form shown without a message loop.
    /// </summary>
    private static MainForm Start()
    {
      ServiceManager services;
      CommandLine commandLine;
      MainForm form;

      // A new ini file under the temp path is used for each run, so settings start with no saved
      // values.
      SettingsKey.DefaultSettings = new IniSettingsKey(Path.Combine(Path.GetTempPath(), "spriter-client-tests-" + Guid.NewGuid().ToString("N") + ".ini"));
      // AutoShow is cleared from the standard start-up mode because the form is shown below
      // without Application.Run.
      services = new ServiceManager(StartupMode.Standard & ~StartupMode.AutoShow);
      services.AddService<AppSettings>(new SpriterAppSettings { CheckForUpdates = false });
      Session.Initialize(typeof(SpriterClientTests).Assembly);
      commandLine = new CommandLine();
      // Add-ins are skipped on the command line, and the one the tests need is initialised by hand
      // further down.
      commandLine.Parse(new[] { "/skipaddins", "/nofile" });
      services.AddService<ICommandLineParser>(commandLine);
      services.AddService<ICommandManager>(new CommandManager());
      // The help command is registered with a loopback address.
      services.CommandManager.Add(new Cyotek.ApplicationServices.Commands.HelpContentsCommand(null, "http://127.0.0.1/help"));
      services.AddService<IViewerManager>(new ViewerManager());
      services.AddService(new AddinManager());
      services.AddService<IThemeManager>(new ChromeThemeManager());
      form = new MainForm();
      // The form is registered as IApplication before Program.Initialize, which runs after it.
      services.AddService<IApplication>(form);

      Program.Initialize();
      // The add-in is initialised against the same container. Its options page is one of those
      // checked in the start-up test.
      new OptiPngAddin().Initialize(services.Container, StartupMode.Standard);
      form.Show();
      // One pass of the message queue lets the messages posted by showing the form run before any
      // test uses it.
      Application.DoEvents();

      return form;
    }

    /// <summary>
    /// Builds a project of four 64x64 solid-colour images, lays it out and saves it as
    /// icons.spriter in the folder. It returns the path for OpenFile, and each call overwrites the
    /// same files.
    /// </summary>
    private string CreateProjectFile()
    {
      SpriterProject project;
      string fileName;

      project = new SpriterProject();
      project.ExportOptions.ExportCss = true;
      project.ExportOptions.CssFileName = Path.Combine(_folder, "sheet.css");
      project.ExportOptions.ImageFileName = Path.Combine(_folder, "sheet.png");

      foreach (string name in new[] { "red", "green", "blue", "orange" })
      {
        fileName = Path.Combine(_folder, name + ".png");

        using (Bitmap bitmap = new Bitmap(64, 64, PixelFormat.Format32bppArgb))
        {
          using (Graphics g = Graphics.FromImage(bitmap))
          {
            // The file names are known colour names, so Color.FromName gives the fill colour.
            g.Clear(Color.FromName(name));
          }

          bitmap.Save(fileName, ImageFormat.Png);
        }

        project.Images.Add(fileName);
      }

      fileName = Path.Combine(_folder, "icons.spriter");
      // Apply is run before Save so the saved project already holds sprite positions.
      new SpriterProjectBuilder(project).Apply();
      project.Save(fileName);

      return fileName;
    }

    #endregion
  }
}
