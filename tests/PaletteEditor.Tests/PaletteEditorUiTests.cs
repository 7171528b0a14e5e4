/*
 * Drives the palette editor's import wizard page, colour editor manager, preview renderer and main
 * form the way the running program does, then checks the resulting files, pixels and palette
 * state. The main form tests share one form built lazily by CreateForm, so each of them opens a
 * new copy of the palette file from CreatePaletteFile before acting on it. Wizard pages are driven
 * by reflection through their non-public InvokeInitialize and InvokeMoveNext methods, called in
 * the order the wizard uses.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.ImportExport;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using Cyotek.ColorPaletteEditor;
using Cyotek.ColorPaletteEditor.ApplicationServices;
using Cyotek.ColorPaletteEditor.ApplicationServices.Commands;
using Cyotek.ColorPaletteEditor.ApplicationServices.Views;
using Cyotek.ColorPaletteEditor.Client;
using Cyotek.ColorPaletteEditor.Extensions.PreviewImage;
using Cyotek.ColorPaletteEditor.Import.General;
using Cyotek.ColorPaletteEditor.Serialization;
using Cyotek.ColorPaletteEditor.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;
using Xunit;
using HslColor = Cyotek.Windows.Forms.HslColor;

namespace PaletteEditor.Tests
{
  public partial class PaletteEditorTests
  {
    #region Fields

    /// <summary>
    /// Created on first use and then shared by every main form test in this class, because a second
    /// call to CreateForm would build a second ServiceManager.
    /// </summary>
    private static readonly Lazy<MainForm> _form = new Lazy<MainForm>(CreateForm);

    #endregion

    #region Test Methods

    [Fact]
    public void GeneralImport_ImportsTheColoursOfTheFileChosenOnItsPage()
    {
      string fileName;
      GeneralImport import;
      WizardPage page;
      WizardPageEventArgs args;
      ColorPalette imported;

      // a 64-colour NES palette file
      fileName = Path.Combine(_folder, "nes.pal");
      // 192 bytes make 64 RGB triples, and each byte is i*4/3 in integer maths. Colour 1 takes
      // bytes 3, 4 and 5 and becomes (4, 5, 6), which is the value checked below.
      File.WriteAllBytes(fileName, Enumerable.Range(0, 192).Select(i => (byte)(i * 4 / 3)).ToArray());

      // the wizard shows page 1 of the provider, then moves past it before asking for the import
      import = new GeneralImport { Current = new ColorPalette(new[] { Color.Red }) };
      page = import.GetPage(1);
      args = new WizardPageEventArgs(import);
      // Initialize runs first so the page is set up for this provider before its
      // ImportPaletteControl gets the file name. MoveNext then takes that choice into the
      // provider, which Import reads.
      typeof(WizardPage).GetMethod("InvokeInitialize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new object[] { args });
      page.Controls.OfType<ImportPaletteControl>().Single().FileName = fileName;
      typeof(WizardPage).GetMethod("InvokeMoveNext", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new object[] { args });
      imported = import.Import();

      // Cancel stays false only if the page accepted the chosen file when moving next.
      Assert.False(args.Cancel);
      Assert.Equal(64, imported.Count);
      Assert.Equal(Color.FromArgb(4, 5, 6).ToArgb(), imported[1].ToColor().ToArgb());
    }

    [Fact]
    public void ColorEditorManager_KeepsTheEditorAndWheelOnOneColour()
    {
      ColorEditorManager manager;
      ColorEditor editor;
      PeColorWheel wheel;
      int changes;

      // the edit colour view: a swatch is shown through the manager, and edits in the editor reach the wheel
      editor = new ColorEditor();
      wheel = new PeColorWheel();
      manager = new ColorEditorManager { ColorEditor = editor, ColorWheel = wheel };
      changes = 0;
      // Counts ColorChanged raises across both steps below, and two are expected in total.
      manager.ColorChanged += (sender, e) => changes++;

      manager.Update(new Rgba8Color("Olive", Color.Olive));

      Assert.Equal(Color.Olive.ToArgb(), editor.Color.ToArgb());
      Assert.Equal(Color.Olive.ToArgb(), wheel.Color.ToArgb());

      // a grey keeps the hue the user set, so lightening it again gives a colour of that hue
      editor.HslColor = new HslColor(255, 200, 0, 0.5);

      Assert.Equal(2, changes);
      Assert.Equal(200, wheel.HslColor.H);
      Assert.Equal(Color.FromArgb(128, 128, 128).ToArgb(), manager.Color.ToArgb());
    }

    [Fact]
    public void PreviewImage_DrawsTheSwatchesInASquareGridWithBlankCellsLeft()
    {
      Bitmap image;

      // three colours and no rows or columns set: a 2x2 grid of bordered 16 pixel swatches, 10 pixels apart
      using (image = new PreviewImageRenderer { Palette = new ColorPalette(new[] { Color.Red, Color.Lime, Color.Blue }), Config = new PreviewImageGeneratorConfigToken { ShowLabels = false } }.CreateImage())
      {
        // A 46 by 46 image holds the 2x2 grid. Pixel (0, 0) lies on the border, and (9, 9), (37,
        // 9) and (9, 37) fall inside the first, second and third swatches in row order.
        Assert.Equal(new Size(46, 46), image.Size);
        Assert.Equal(Color.Black.ToArgb(), image.GetPixel(0, 0).ToArgb());
        Assert.Equal(Color.Red.ToArgb(), image.GetPixel(9, 9).ToArgb());
        Assert.Equal(Color.Lime.ToArgb(), image.GetPixel(37, 9).ToArgb());
        Assert.Equal(Color.Blue.ToArgb(), image.GetPixel(9, 37).ToArgb());
        // The fourth cell at (37, 37) has no colour to draw, so it keeps the white background.
        Assert.Equal(Color.White.ToArgb(), image.GetPixel(37, 37).ToArgb());
      }
    }

    [Fact]
    public void MainForm_OpensAPaletteAndSavesAChangedColourInItsFormat()
    {
      string fileName;
      IPaletteEditorApplication application;

      fileName = this.CreatePaletteFile();
      application = _form.Value;

      Assert.True(application.OpenFile(fileName));
      // Opening a palette selects its first colour.
      Assert.Equal(0, application.SelectedColorIndex);
      Assert.Equal("Sky", application.SelectedColor.Name);
      // the preview add-in (020) takes the open palette from the services
      Assert.Same(application.Palette, ServiceManager.Current.GetService<ColorPalette>());

      // Colour 1 keeps its name but takes Teal, so the saved file lists #87ceeb and then #008080.
      // The dirty flag clears only once SaveFile succeeds.
      application.Palette.ReplaceColor(1, new Rgba8Color("Olive", Color.Teal), "Edit");

      Assert.True(application.IsDirty);
      Assert.True(application.SaveFile(fileName));
      Assert.False(application.IsDirty);
      Assert.Equal(new[] { "#87ceeb", "#008080" }, System.Xml.Linq.XDocument.Load(fileName).Descendants("Color").Select(e => e.Value));
    }

    [Fact]
    public void MainForm_SaveAsRefusesAFormatThatCannotHoldThePalette()
    {
      string fileName;
      IPaletteEditorApplication application;
      Timer timer;
      bool refused;

      application = _form.Value;
      Assert.True(application.OpenFile(this.CreatePaletteFile()));

      // Save As NES (exactly 64 colours): the refusal is shown and closed here
      refused = false;
      // A WinForms timer ticks on the UI thread. The refusal is shown in a form whose message loop
      // runs inside SaveFile, and that loop lets the timer fire. On each tick, every open form
      // other than the main one is counted as the refusal and closed.
      timer = new Timer { Interval = 100 };
      timer.Tick += (sender, e) =>
      {
        foreach (Form form in Application.OpenForms.Cast<Form>().Where(form => form != _form.Value).ToArray())
        {
          refused = true;
          form.Close();
        }
      };
      timer.Start();
      fileName = Path.Combine(_folder, "nes.pal");
      // PendingSerializer sets the writer that the next SaveFile uses, here the NES format.
      application.Palette.PendingSerializer = SerializationManager.WritableProviders.Single(s => s.Name == "NES RGB Palette");

      Assert.False(application.SaveFile(fileName));
      timer.Stop();
      Assert.True(refused);
      Assert.False(File.Exists(fileName));
    }

    [Fact]
    public void EditDelete_RemovesTheSelectedColourOfThePaletteViewWithTheFocus()
    {
      MainForm form;
      IPaletteEditorApplication application;

      form = _form.Value;
      application = form;
      Assert.True(application.OpenFile(this.CreatePaletteFile()));
      application.SelectedColorIndex = 1;
      // Giving the colour grid view the focus makes the delete command act on that view's
      // selection, index 1, so only Sky remains.
      form.ActiveControl = ServiceManager.Current.ViewerManager.Select(viewer => viewer.Interface).OfType<ColorGridViewInterface>().Single();

      ServiceManager.Current.CommandManager[typeof(EditDeleteCommand)].Execute(CommandSource.Code);

      Assert.Equal(new[] { "Sky" }, application.Palette.Palette.Select(color => color.Name));
    }

    #endregion

    #region Methods

    /// <summary>
    /// The services the program starts with, its palette views included, and the form shown without a message loop
    /// (ServiceManager allows one per process).
    /// </summary>
    private static MainForm CreateForm()
    {
      ServiceManager services;
      CommandLine commandLine;
      MainForm form;

      // Settings go to a new INI file with a random name in the temp folder, so each run starts
      // from its own settings file.
      Cyotek.SettingsKey.DefaultSettings = new Cyotek.IniSettingsKey(Path.Combine(Path.GetTempPath(), "pe-ui-tests-" + Guid.NewGuid().ToString("N") + ".ini"));
      // AutoShow is cleared from the standard startup flags, and the form is shown explicitly
      // further down.
      services = new ServiceManager(StartupMode.Standard & ~StartupMode.AutoShow);
      services.AddService<AppSettings>(new PaletteEditorAppSettings { SaveBackups = false, CheckForUpdates = false });
      Cyotek.Session.Initialize(typeof(PaletteEditorTests).Assembly);
      commandLine = new CommandLine();
      commandLine.Parse(new[] { "/skipaddins", "/nofile" });
      services.AddService<ICommandLineParser>(commandLine);
      services.AddService<ICommandManager>(new CommandManager());
      services.AddService<IViewerManager>(new ViewerManager());
      services.ViewerManager.RegisterAssembly(typeof(IPaletteEditorApplication).Assembly);
      services.AddService(new AddinManager());
      services.AddService<IThemeManager>(new ChromeThemeManager());
      form = new MainForm();
      services.AddService<IApplication>(form);
      // Commands are taken from three assemblies, which lets the command manager return
      // EditDeleteCommand by its type.
      services.CommandManager.RegisterAssembly(typeof(Cyotek.ApplicationServices.Commands.ExitCommand).Assembly);
      services.CommandManager.RegisterAssembly(typeof(EditDeleteCommand).Assembly);
      services.CommandManager.RegisterAssembly(typeof(PaletteCommand).Assembly);
      // Show creates the window and its views. DoEvents then handles the messages that queued up,
      // since the tests run no message loop of their own.
      form.Show();
      Application.DoEvents();

      return form;
    }

    private string CreatePaletteFile()
    {
      string fileName;

      // The path is always the same, so each call overwrites the file with a two-colour palette:
      // Sky #87ceeb at index 0 and Olive #808000 at index 1.
      fileName = Path.Combine(_folder, "colours.axpal");
      File.WriteAllText(fileName, "<AxialisPalette><Swatch><Name>Sky</Name><Color>#87ceeb</Color></Swatch><Swatch><Name>Olive</Name><Color>#808000</Color></Swatch></AxialisPalette>");

      return fileName;
    }

    #endregion
  }
}
