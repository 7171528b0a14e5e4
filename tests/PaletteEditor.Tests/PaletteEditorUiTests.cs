using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.ImportExport;
using Cyotek.ColorPaletteEditor;
using Cyotek.ColorPaletteEditor.ApplicationServices;
using Cyotek.ColorPaletteEditor.Client;
using Cyotek.ColorPaletteEditor.Extensions.PreviewImage;
using Cyotek.ColorPaletteEditor.Import.General;
using Cyotek.ColorPaletteEditor.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;
using Xunit;
using HslColor = Cyotek.Windows.Forms.HslColor;

namespace PaletteEditor.Tests
{
  public partial class PaletteEditorTests
  {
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
      File.WriteAllBytes(fileName, Enumerable.Range(0, 192).Select(i => (byte)(i * 4 / 3)).ToArray());

      // the wizard shows page 1 of the provider, then moves past it before asking for the import
      import = new GeneralImport { Current = new ColorPalette(new[] { Color.Red }) };
      page = import.GetPage(1);
      args = new WizardPageEventArgs(import);
      typeof(WizardPage).GetMethod("InvokeInitialize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new object[] { args });
      page.Controls.OfType<ImportPaletteControl>().Single().FileName = fileName;
      typeof(WizardPage).GetMethod("InvokeMoveNext", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new object[] { args });
      imported = import.Import();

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
        Assert.Equal(new Size(46, 46), image.Size);
        Assert.Equal(Color.Black.ToArgb(), image.GetPixel(0, 0).ToArgb());
        Assert.Equal(Color.Red.ToArgb(), image.GetPixel(9, 9).ToArgb());
        Assert.Equal(Color.Lime.ToArgb(), image.GetPixel(37, 9).ToArgb());
        Assert.Equal(Color.Blue.ToArgb(), image.GetPixel(9, 37).ToArgb());
        Assert.Equal(Color.White.ToArgb(), image.GetPixel(37, 37).ToArgb());
      }
    }

    [Fact]
    public void MainForm_OpensAPaletteAndSavesAChangedColourInItsFormat()
    {
      string fileName;
      ServiceManager services;
      MainForm form;
      IPaletteEditorApplication application;

      fileName = Path.Combine(_folder, "colours.axpal");
      File.WriteAllText(fileName, "<AxialisPalette><Swatch><Name>Sky</Name><Color>#87ceeb</Color></Swatch><Swatch><Name>Olive</Name><Color>#808000</Color></Swatch></AxialisPalette>");

      // the services the program starts with, without showing the form (ServiceManager allows one per process)
      Cyotek.SettingsKey.DefaultSettings = new Cyotek.IniSettingsKey(Path.Combine(_folder, "settings.ini"));
      services = new ServiceManager(StartupMode.Silent);
      services.AddService<AppSettings>(new PaletteEditorAppSettings { SaveBackups = false });
      services.AddService<IViewerManager>(new ViewerManager());
      form = new MainForm();
      services.AddService<IApplication>(form);
      application = form;

      Assert.True(application.OpenFile(fileName));
      Assert.Equal(0, application.SelectedColorIndex);
      Assert.Equal("Sky", application.SelectedColor.Name);

      application.Palette.ReplaceColor(1, new Rgba8Color("Olive", Color.Teal), "Edit");

      Assert.True(application.IsDirty);
      Assert.True(application.SaveFile(fileName));
      Assert.False(application.IsDirty);
      Assert.Equal(new[] { "#87ceeb", "#008080" }, System.Xml.Linq.XDocument.Load(fileName).Descendants("Color").Select(e => e.Value));

      form.Dispose();
    }

    #endregion
  }
}
