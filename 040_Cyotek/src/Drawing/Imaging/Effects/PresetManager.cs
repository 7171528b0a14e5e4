/*
 * Lists the presets in one folder and offers static helpers that read and write effect tokens as
 * JSON. The constructor stores the folder and indexes each *.json file there by its file name
 * without extension, compared case-insensitively; file contents are not read. TryLoadPreset looks
 * in PresetPath and then ApplicationPresetPath, and falls back to a newly created token.
 */
using System;
using System.IO;
using Cyotek.Text;


namespace Cyotek.Drawing.Imaging.Effects
{
  public class PresetManager : Cyotek.Collections.KeyedCollection<string, Preset>
  {
    #region Constructors

    public PresetManager(string path)
      : base(StringComparer.OrdinalIgnoreCase)
    {
      // An empty path is rejected with ArgumentNullException, the same as null.
      if (string.IsNullOrEmpty(path))
      {
        throw new ArgumentNullException(nameof(path));
      }

      this.Path = path;
      this.LoadPresets();
    }

    #endregion

    #region Properties

    public static string ApplicationPresetPath { get; set; }

    public static string PresetPath { get; set; }

    public string Path { get; protected set; }

    #endregion

    #region Methods

    public static EffectConfigToken LoadPreset(Type type, string fileName)
    {
      EffectConfigToken result;
      
      using (StreamReader reader = new StreamReader(fileName))
      {
        // type names the concrete token class to build. The parsed object is cast, so it must
        // derive from EffectConfigToken.
        result = (EffectConfigToken)Json.Parse(reader, type);
      }

      return result;
    }

    public static T LoadPreset<T>(string fileName)
     where T : EffectConfigToken
    {
      T result;

      using (StreamReader reader = new StreamReader(fileName))
      {
        result = Json.Parse<T>(reader);
      }

      return result;
    }

    public static void SavePreset(string fileName, EffectConfigToken token)
    {
      using (StreamWriter writer = new StreamWriter(fileName))
      {
        Json.Write(writer, token);
      }
    }

    public static T TryLoadPreset<T>(string fileName)
      where T : EffectConfigToken, new()
    {
      return TryLoadPreset<T>(fileName, () => new T());
    }

    public static T TryLoadPreset<T>(string fileName, Func<T> createFunc)
      where T : EffectConfigToken
    {
      T result;
      string filePath;

      // The name is given without an extension: "Blur" becomes "Blur.json".
      fileName += ".json";
      // Path.Combine throws ArgumentNullException while PresetPath is null, and likewise
      // ApplicationPresetPath when the first lookup fails.
      filePath = System.IO.Path.Combine(PresetPath, fileName);

      if (!File.Exists(filePath))
      {
        filePath = System.IO.Path.Combine(ApplicationPresetPath, fileName);
      }

      if (File.Exists(filePath))
      {
        using (StreamReader reader = new StreamReader(filePath))
        {
          result = Json.Parse<T>(reader);
        }
      }
      else
      {
        // When neither folder has the file, the factory supplies the token; for the parameterless
        // overload that is new T().
        result = createFunc();
      }

      return result;
    }

    protected override string GetKeyForItem(Preset item)
    {
      // The key is the preset name, compared through the case-insensitive comparer passed to the
      // base.
      return item.Name;
    }

    private void LoadPresets()
    {
      string path;

      path = this.Path;

      // A missing folder leaves the collection empty instead of throwing.
      if (Directory.Exists(path))
      {
        string[] files;

        files = Directory.GetFiles(path, "*.json");

        foreach (string file in files)
        {
          Preset preset;
          string name;

          name = System.IO.Path.GetFileNameWithoutExtension(file);

          preset = new Preset
          {
            Name = name
          };

          this.Add(preset);
        }
      }
    }
    #endregion
  }
}
