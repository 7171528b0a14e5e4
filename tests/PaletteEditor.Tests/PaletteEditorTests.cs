/*
 * Tests palette editing, serialization and export. The constructor loads each palette format
 * assembly beside the test assembly before LoadSerializers runs, and creates a temp folder that
 * Dispose deletes. The tests cover choosing a serializer by file content, and undo and redo across
 * resize, replace, initialize and add. They also cover saving in another writable format, mapping
 * a save-filter index to a format, refusing a read-only format and formatting a colour as text.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using Cyotek.ColorPaletteEditor;
using Cyotek.ColorPaletteEditor.Export.General;
using Cyotek.ColorPaletteEditor.Serialization;
using Cyotek.Drawing;
using Cyotek.Drawing.PaletteFormat;
using Xunit;

namespace PaletteEditor.Tests
{
  public partial class PaletteEditorTests : IDisposable
  {
    #region Fields

    private readonly string _folder;

    #endregion

    #region Constructors

    public PaletteEditorTests()
    {
      string bin;

      // as the editor's add-in probe does, the palette format assemblies beside the program are loaded
      bin = Path.GetDirectoryName(typeof(PaletteEditorTests).Assembly.Location);

      foreach (string file in Directory.GetFiles(bin, "Cyotek.Drawing.PaletteFormat.*.dll"))
      {
        Assembly.LoadFrom(file);
      }

      SerializationManager.LoadSerializers();

      _folder = Path.Combine(Path.GetTempPath(), "pe-tests-" + Guid.NewGuid().ToString("N"));
      Directory.CreateDirectory(_folder);
    }

    #endregion

    #region Test Methods

    [Fact]
    public void Palette_LoadsEditsWithUndoRedoAndSavesInAnotherFormat()
    {
      string source;
      string target;
      ColorPalette palette;
      ColorCollection saved;

      // a 256-colour VGA palette: raw RGB triplets, file extension shared with two other formats
      source = Path.Combine(_folder, "vga.pal");
      // 768 bytes are 256 triplets, and i / 3 gives each byte of triplet n the value n, so colour
      // n is (n, n, n).
      File.WriteAllBytes(source, Enumerable.Range(0, 768).Select(i => (byte)(i / 3)).ToArray());

      // GetSerializer is given the path, and the serializer it picks must be the RGB triplets one,
      // as asserted.
      palette = ColorPalette.Load(source, SerializationManager.GetSerializer(source));
      palette.UndoManager.Enabled = true;

      Assert.IsType<RgbTripletsPaletteSerializer>(palette.Serializer);
      Assert.Equal(256, palette.Count);

      palette.Resize(64, Color.Black);
      palette.ReplaceColor(0, new Rgba8Color(Color.Red), "Edit");
      palette.UndoManager.Undo();
      // The first undo reverses the replace and the second the resize, restoring 256 colours while
      // the palette stays dirty.
      palette.UndoManager.Undo();

      Assert.Equal(256, palette.Count);
      Assert.True(palette.IsDirty);

      palette.UndoManager.Redo();
      // Redo reapplies in the original order, resize then replace.
      palette.UndoManager.Redo();

      Assert.Equal(64, palette.Count);
      Assert.Equal(Color.Red.ToArgb(), ((Color)palette[0]).ToArgb());

      // the NES format is the one writable format taking 64 colours; the file is found by its content
      target = Path.Combine(_folder, "nes.pal");
      // Single throws unless exactly one writable format has this name.
      palette.PendingSerializer = SerializationManager.WritableProviders.Single(s => s.Name == "NES RGB Palette");
      palette.Save(target);
      saved = SerializationManager.LoadPalette(target);

      // The serializer detected for the new file must be the NES one, and its colours must match
      // the palette.
      Assert.IsType<NesRgbTripletsPaletteSerializer>(SerializationManager.GetSerializer(target));
      Assert.Equal(palette.Palette.Select(c => ((Color)c).ToArgb()), saved.Select(c => ((Color)c).ToArgb()));
    }

    [Fact]
    public void GeneralExport_WritesTheFormatChosenInTheSaveFilter()
    {
      GeneralExport export;
      string[] filter;
      int index;
      string fileName;
      ColorContainer written;

      // the save dialog's filter index (1-based) picks the writable format of the same position
      filter = SerializationManager.DefaultSaveFilter.Split('|');
      // The filter alternates description and pattern. Each description up to " (*." must name the
      // writable providers in the same order.
      Assert.Equal(SerializationManager.WritableProviders.Select(s => s.Name), filter.Where((part, i) => i % 2 == 0).Select(part => part.Substring(0, part.IndexOf(" (*."))));
      // Halving the description's position and adding 1 gives the 1-based index; a description at
      // position 4 gives 4 / 2 + 1 = 3.
      index = Array.IndexOf(filter, "Axialis Color Palette (*.axpal)") / 2 + 1;

      fileName = Path.Combine(_folder, "export.axpal");
      export = new GeneralExport();
      export.PropertyBag["FileName"] = fileName;
      export.PropertyBag["FilterIndex"] = index;
      // The second colour has no name given, yet it is expected back as "Olive".
      export.Export(new ColorPalette(new[] { new Rgba8Color("Sky", Color.SkyBlue), new Rgba8Color(Color.Olive) }));

      written = new AxialisColorPalettePaletteSerializer().Deserialize(fileName);

      Assert.Equal(new[] { "Sky", "Olive" }, written.Colors.Select(c => c.Name));
      Assert.Equal(Color.SkyBlue.ToArgb(), ((Color)written.Colors[0]).ToArgb());
    }

    [Fact]
    public void NewPalette_UndoRestoresTheOldColoursAndRedoAppliesItAgain()
    {
      ColorPalette palette;

      palette = new ColorPalette(new[] { Color.Red, Color.Lime });
      palette.UndoManager.Enabled = true;

      palette.Initialize(4, Color.White);
      // One undo of Initialize brings back red and lime.
      palette.UndoManager.Undo();

      Assert.Equal(new[] { Color.Red.ToArgb(), Color.Lime.ToArgb() }, palette.Palette.Select(c => ((Color)c).ToArgb()));

      // Clearing IsDirty first shows that Add sets it again.
      palette.IsDirty = false;
      palette.Add(Color.Blue);
      Assert.True(palette.IsDirty);

      palette.UndoManager.Undo();
      palette.UndoManager.Redo();
      palette.UndoManager.Undo();
      palette.UndoManager.Redo();

      // Two undo/redo pairs leave the add applied: red, lime and blue.
      Assert.Equal(3, palette.Count);
    }

    [Fact]
    public void Save_RefusesAReadOnlyFormat()
    {
      ColorPalette palette;

      palette = new ColorPalette(new[] { Color.Red }) { Serializer = new AxialisSwatchPaletteSerializer() };

      // Saving with a read-only format throws InvalidOperationException.
      Assert.Throws<InvalidOperationException>(() => palette.Save(Path.Combine(_folder, "x.axco")));
    }

    [Fact]
    public void CopyColour_FillsTheFormatFromTheColour()
    {
      ColorEntry color;

      color = new Rgba8Color("Red", Color.FromArgb(128, 255, 0, 0));

      // {hex} ends with the alpha byte: 128 is 0x80, giving FF000080.
      Assert.Equal("255,0,0 #FF000080", color.ToString("{r},{g},{b} #{hex}"));
      // With a null format the converter gives the name and #RRGGBB, without alpha.
      Assert.Equal("Red #FF0000", Cyotek.ColorPaletteEditor.ColorConverter.Convert(color, null));
    }

    #endregion

    #region Methods

    public void Dispose()
    {
      Directory.Delete(_folder, true);
    }

    #endregion
  }
}
