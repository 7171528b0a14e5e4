/*
 * Checks PresetManager against a fresh temporary folder in each test. A saved preset must be
 * listed by name, load back with its values and be deletable. GetPreset must prefer the last used
 * value over a saved default, and the default over a new instance. PresetPath is static, so
 * TestFolder gives each test its own random directory under a shared temp subfolder.
 */
using System.IO;
using System.Linq;
using Cyotek.ApplicationServices.ResourceManager;
using Xunit;

namespace AppServicesNeutral.Tests
{
  public class PresetTests
  {
    #region Tests

    [Fact]
    public void SavedPresetIsListedAndLoadsBack()
    {
      PresetManager manager;
      PenToken loaded;
      string fileName;

      PresetManager.PresetPath = TestFolder.Create();
      // With the application preset path cleared, the listing below is expected to hold only Blue.
      PresetManager.ApplicationPresetPath = null;

      new PresetManager("Pens", typeof(PenToken)).SavePreset("Blue", new PenToken { Colour = "Blue", Width = 3 });

      manager = new PresetManager("Pens", typeof(PenToken));
      loaded = PresetManager.LoadPreset<PenToken>(manager["Blue"].FileName);

      Assert.Equal(new[] { "Blue" }, manager.Select(preset => preset.Name).ToArray());
      Assert.Equal("Blue", loaded.Colour);
      Assert.Equal(3, loaded.Width);

      // deleted through the shell (SHFileOperation in the native stand-in)
      fileName = manager["Blue"].FileName;
      Assert.True(manager.Delete("Blue"));
      Assert.False(File.Exists(fileName));
    }

    [Fact]
    public void GetPresetPrefersLastUsedThenDefaultThenNew()
    {
      PresetManager.PresetPath = TestFolder.Create();

      // With nothing saved, GetPreset returns a new PenToken, whose Width starts at 1.
      Assert.Equal(1, PresetManager.GetPreset<PenToken>("Pens").Width);

      new PresetManager("Pens", typeof(PenToken)).SavePreset(PresetManager.DefaultName, new PenToken { Width = 2 });
      Assert.Equal(2, PresetManager.GetPreset<PenToken>("Pens").Width);

      // The last used value outranks the saved default, so 5 wins over 2.
      PresetManager.SaveLast("Pens", new PenToken { Width = 5 });
      Assert.Equal(5, PresetManager.GetPreset<PenToken>("Pens").Width);
    }

    #endregion

    #region Nested Types

    public class PenToken
    {
      public string Colour { get; set; }

      public int Width { get; set; } = 1;
    }

    #endregion
  }

  internal static class TestFolder
  {
    public static string Create()
    {
      string path;

      // Path.GetRandomFileName gives each call a new folder name.
      path = Path.Combine(Path.GetTempPath(), "AppServicesNeutral.Tests", Path.GetRandomFileName());
      Directory.CreateDirectory(path);

      return path;
    }
  }
}
