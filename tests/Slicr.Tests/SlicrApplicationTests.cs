/*
 * Runs the Slicr main form's commands, templates view and sprite sheet import against projects
 * built on 40 by 20 red PNG images, written to a per-test folder. One form, created lazily with
 * its services and never shown, is shared by all tests, so each test calls NewFile first and then
 * sets its own ActiveProject. Commands are made through CreateCommand so they receive the current
 * container, and non-public members are reached by reflection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cyotek;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using Cyotek.Slicr;
using Cyotek.Slicr.ApplicationServices;
using Cyotek.Slicr.ApplicationServices.Commands;
using Cyotek.Slicr.Client;
using Cyotek.Slicr.Extensions.SpriteSheetPackerImport;
using Xunit;

namespace Slicr.Tests
{
  public sealed class SlicrApplicationTests : IDisposable
  {
    #region Fields

    // the main form as the program registers it, created without being shown (one ServiceManager per process)
    private static readonly Lazy<MainForm> _form = new Lazy<MainForm>(CreateForm);

    private readonly string _folder;

    #endregion

    #region Constructors

    public SlicrApplicationTests()
    {
      // Each test instance gets its own folder, which Dispose deletes, so the exported and
      // imported files of different tests stay apart.
      _folder = Path.Combine(Path.GetTempPath(), "slicr-app-tests-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(_folder);
    }

    #endregion

    #region Methods

    public void Dispose()
    {
      Directory.Delete(_folder, true);
    }

    [Fact]
    public void MainForm_CommandsMoveASegmentAndExcludeASliceOfTheActiveProject()
    {
      ISlicrApplication application;
      SlicrProject project;
      NudgeRightCommand nudge;
      ExcludeSelectedItemCommand exclude;

      project = new SlicrProject();
      project.LoadImage(this.CreateImage("image.png"));
      // The vertical segment at x 25 splits the 40 by 20 image into a left slice and a right
      // slice.
      project.Segments.Add(25, 0, 20, SegmentOrientation.Vertical);

      // the wizards and the import hand a new project to the application like this
      application = _form.Value;
      NewFile(application);
      application.ActiveProject = project;
      nudge = CreateCommand<NudgeRightCommand>();
      exclude = CreateCommand<ExcludeSelectedItemCommand>();

      application.SelectedSegment = project.Segments[0];
      // Nudging right moves the segment from 25 to 26, so the right slice now starts at x 26 and
      // is the one excluded.
      nudge.Execute(CommandSource.Code);
      application.SelectedSegment = null;
      application.SelectedSlice = project.Slices.Single(slice => slice.Bounds.X == 26);
      exclude.Execute(CommandSource.Code);

      Assert.True(application.IsDirty);
      // With the right slice excluded, only the left slice is exported, as image-1.png in the
      // image's folder.
      Assert.Equal(Path.Combine(_folder, "image-1.png"), project.SliceImages().Single().FileName);

      project.Dispose();

      using (Bitmap left = new Bitmap(Path.Combine(_folder, "image-1.png")))
      {
        // The nudged segment makes the left slice 26 pixels wide.
        Assert.Equal(new Size(26, 20), left.Size);
      }
    }

    [Fact]
    public void TemplatesView_ATemplateWrittenThereIsRenderedByTheSlice()
    {
      ISlicrApplication application;
      SlicrProject project;
      IViewer viewer;
      Control view;

      application = _form.Value;

      // each View command names a viewer of the registered views
      foreach (ActivateViewCommand command in new ActivateViewCommand[] { new ViewTemplateEditorCommand(), new ViewProjectExplorerCommand(), new ViewCustomFieldsCommand(), new ViewProjectCommentsCommand() })
      {
        // The view name is passed as the assertion message, so a failure names the missing viewer.
        Assert.True(ServiceManager.Current.ViewerManager.Contains(command.ViewName), command.ViewName);
      }

      project = new SlicrProject();
      project.LoadImage(this.CreateImage("image.png"));
      project.Segments.Add(25, 0, 20, SegmentOrientation.Vertical);
      NewFile(application);
      application.ActiveProject = project;

      // the templates view as its tab builds it: Add, then the content typed into its text box
      viewer = ServiceManager.Current.ViewerManager[new ViewTemplateEditorCommand().ViewName];
      view = viewer.Interface;
      ((IViewerInterface)view).Initialize(viewer);
      // OnClick is non-public, so the Add button is clicked by reflection. This adds the single
      // template that the next lines configure.
      typeof(Control).GetMethod("OnClick", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(FindControls<Button>(view).First(button => button.Text == "&Add"), new object[] { EventArgs.Empty });
      project.Templates.Single().OutputFileName = Path.Combine(_folder, "slices.txt");
      // The template prints the slice count. One segment gives two slices, so rendering writes "2
      // slices".
      FindControls<TextBox>(view).Single(textBox => textBox.Multiline).Text = "@Project.Slices.Count slices";

      // SliceImages also writes the template's output file.
      project.SliceImages();

      Assert.Equal("2 slices", File.ReadAllText(Path.Combine(_folder, "slices.txt")));
    }

    [Fact]
    public void SpriteSheetPackerImport_MakesANamedSliceOfEachSprite()
    {
      ISlicrApplication application;
      string fileName;

      fileName = Path.Combine(_folder, "sheet.ssp");
      // Two sprites in the form name = x y width height, plus one line that is not a sprite.
      File.WriteAllLines(fileName, new[] { "left = 0 0 25 20", "right = 25 0 15 20", "not a sprite" });

      application = _form.Value;
      NewFile(application);

      // Import is non-public and takes the sheet file and the image path, and the image becomes
      // the active project's image.
      typeof(ImportSpriteSheetCommand).GetMethod("Import", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(CreateCommand<ImportSpriteSheetCommand>(), new object[] { fileName, this.CreateImage("sheet.png") });

      Assert.Equal(Path.Combine(_folder, "sheet.png"), application.ActiveProject.ImageFileName);
      // Only named slices are compared, so unnamed slices are left out, and the list is sorted so
      // slice order does not matter.
      Assert.Equal(new[] { "0,25,left", "25,15,right" }, application.ActiveProject.Slices.Where(slice => slice.Name != null).Select(slice => $"{slice.Bounds.X},{slice.Bounds.Width},{slice.Name}").OrderBy(text => text));
    }

    private static T CreateCommand<T>()
      where T : ICommand, new()
    {
      T command;

      command = new T();
      // Initialize gives the command the running startup mode and the container that holds the
      // form.
      command.Initialize(ServiceManager.Current.StartupMode, ServiceManager.Current.Container);

      return command;
    }

    private static void NewFile(ISlicrApplication application)
    {
      // the tests share one form, and a project changed by an earlier test would make New ask to save it
      ((IDirty)application).IsDirty = false;
      application.NewFile();
    }

    private static IEnumerable<T> FindControls<T>(Control parent)
      where T : Control
    {
      // Searches depth first: the matches inside each child come before the parent's own direct
      // children of type T.
      return parent.Controls.Cast<Control>().SelectMany(FindControls<T>).Concat(parent.Controls.OfType<T>());
    }

    private static MainForm CreateForm()
    {
      ServiceManager services;
      MainForm form;

      SettingsKey.DefaultSettings = new IniSettingsKey(Path.Combine(Path.GetTempPath(), "slicr-app-tests-" + Guid.NewGuid().ToString("N") + ".ini"));
      // Only settings and viewers are registered, and the form is created but never shown.
      services = new ServiceManager(StartupMode.Silent);
      services.AddService<AppSettings>(new SlicrAppSettings { SaveBackups = false });
      services.AddService<IViewerManager>(new ViewerManager());
      services.ViewerManager.RegisterAssembly(typeof(ISlicrApplication).Assembly);
      form = new MainForm();
      services.AddService<IApplication>(form);

      return form;
    }

    private string CreateImage(string name)
    {
      string fileName;

      fileName = Path.Combine(_folder, name);

      using (Bitmap bitmap = new Bitmap(40, 20))
      {
        using (Graphics graphics = Graphics.FromImage(bitmap))
        {
          graphics.Clear(Color.Red);
        }

        bitmap.Save(fileName, System.Drawing.Imaging.ImageFormat.Png);
      }

      return fileName;
    }

    #endregion
  }
}
