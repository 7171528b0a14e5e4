using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Cyotek.IO;
using Cyotek.Text;
using Directory = System.IO.Directory;

namespace Cyotek.ApplicationServices.ResourceManager
{
  /// <summary>
  /// Helper class for managing presets
  /// </summary>
  public class PresetManager : IEnumerable<Preset>
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PresetManager"/> class.
    /// </summary>
    /// <param name="category">The category.</param>
    /// <param name="type">The preset type.</param>
    public PresetManager(string category, Type type)
    {
      // Names are matched ignoring case, so "Dark" and "dark" are one preset, in line with file
      // names on Windows.
      this._presets = new Dictionary<string, Preset>(StringComparer.OrdinalIgnoreCase);
      this._type = type;
      this._category = category;
      // Presets are read from disk at construction time, so ApplicationPresetPath and PresetPath
      // must be set before any manager is created.
      this.LoadPresets();
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Gets the preset using the specified type.
    /// </summary>
    /// <typeparam name="T">The target type</typeparam>
    /// <param name="category">The category.</param>
    /// <returns>The preset</returns>
    public static T GetDefaultPreset<T>(string category)
      where T : new()
    {
      return GetPreset<T>(category, DefaultName);
    }

    /// <summary>
    /// Gets the preset using the specified type.
    /// </summary>
    /// <typeparam name="T">The target type</typeparam>
    /// <param name="category">The category.</param>
    /// <returns>The preset</returns>
    public static T GetLastUsedPreset<T>(string category)
      where T : new()
    {
      return GetPreset<T>(category, LastUsedName);
    }

    /// <summary>
    /// Gets the preset using the specified type, falling back on the default preset.
    /// </summary>
    /// <typeparam name="T">The target type</typeparam>
    /// <param name="category">The category.</param>
    /// <returns>The preset</returns>
    public static T GetPreset<T>(string category)
      where T : new()
    {
      T preset = GetLastUsedPreset<T>(category);

      // Null means no last-used file was found; for a value type the default value also counts as
      // missing and falls through.
      if (EqualityComparer<T>.Default.Equals(preset, default(T)))
      {
        preset = GetDefaultPreset<T>(category);

        if (EqualityComparer<T>.Default.Equals(preset, default(T)))
        {
          // Only reached when neither a last-used nor a default file exists for the category.
          preset = new T();
        }
      }

      return preset;
    }

    /// <summary>
    /// Gets the preset using the specified type, falling back on the default preset.
    /// </summary>
    /// <typeparam name="T">The target type</typeparam>
    /// <param name="category">The category.</param>
    /// <param name="create">The create function, for when a preset does not exist.</param>
    /// <returns>The preset</returns>
    public static T GetPreset<T>(string category, Func<T> create)
      where T : new()
    {
      T preset = GetLastUsedPreset<T>(category);

      if (EqualityComparer<T>.Default.Equals(preset, default(T)))
      {
        preset = GetDefaultPreset<T>(category);

        if (EqualityComparer<T>.Default.Equals(preset, default(T)))
        {
          // Only reached when neither a last-used nor a default file exists, so a new preset is
          // built on demand.
          preset = create();
        }
      }

      return preset;
    }

    /// <summary>
    /// Gets the preset using the specified type.
    /// </summary>
    /// <typeparam name="T">The target type</typeparam>
    /// <param name="category">The category.</param>
    /// <param name="name">The name.</param>
    /// <returns>The preset</returns>
    public static T GetPreset<T>(string category, string name)
      where T : new()
    {
      string filename;
      T result;

      // Only the user folder is read here; application presets are never consulted by name.
      filename = GetFilename(category, name);

      if (System.IO.File.Exists(filename))
      {
        // Unlike LoadPreset, this parse does not ignore members missing from the type.
        result = Json.ParseFile<T>(filename, JsonOptions.None);
      }
      else
      {
        result = default(T);
      }

      return result;
    }

    /// <summary>
    /// Loads a preset from the specified file as an object of the specified type.
    /// </summary>
    /// <param name="type">Type of the token.</param>
    /// <param name="fileName">Name of the file.</param>
    /// <returns>The object token</returns>
    public static object LoadPreset(Type type, string fileName)
    {
      object preset;

      using (StreamReader reader = new StreamReader(fileName))
      {
        // Unknown members in the file are skipped, so older or newer preset files still load.
        preset = Json.Parse(reader, type, JsonOptions.IgnoreMissingMembers);
      }

      return preset;
    }

    /// <summary>
    /// Loads a preset from the specified file as the specified type.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="fileName">Name of the file.</param>
    /// <returns></returns>
    public static T LoadPreset<T>(string fileName)
    {
      T preset;

      using (StreamReader reader = new StreamReader(fileName))
      {
        preset = Json.Parse<T>(reader, JsonOptions.IgnoreMissingMembers);
      }

      return preset;
    }

    public static void SaveLast(string category, object token)
    {
      SaveInternal(category, LastUsedName, token);
    }

    /// <summary>
    /// Tries the load preset.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="fileName">Name of the file.</param>
    /// <param name="createFunc">The create function.</param>
    /// <returns></returns>
    public static T TryLoadPreset<T>(string fileName, Func<T> createFunc)
    {
      string presetFile;
      string appPath;
      string userPath;

      // The name is given without an extension; the preset extension is added here.
      fileName += Resources.PresetExtension;

      // Set the default file paths
      userPath = System.IO.Path.Combine(PresetPath, fileName);

      // check for the user path first, because if it doesn't exist, then we look for the application path
      presetFile = userPath;

      // A user copy takes priority, so an edited preset hides the application one with the same
      // name.
      if (!System.IO.File.Exists(presetFile))
      {
        appPath = System.IO.Path.Combine(ApplicationPresetPath, fileName);
        presetFile = appPath;
      }

      // the desired file was not found, so return a new preset
      if (!System.IO.File.Exists(presetFile))
      {
        // Reached when neither folder holds the file; TryLoadPreset searches the top of each
        // folder, not the category subfolder.
        return createFunc();
      }

      // load the preset and return it
      return LoadPreset<T>(presetFile);
    }

    public bool ContainsKey(string name)
    {
      return this._presets.ContainsKey(name);
    }

    public void Copy(string currentName, string fileName)
    {
      // An existing target is overwritten, and the copy is not added to this manager's list.
      System.IO.File.Copy(this[currentName].FileName, fileName, true);
    }

    public bool Delete(string name)
    {
      bool result;
      Preset preset;

      if (this._presets.TryGetValue(name, out preset))
      {
        // The file goes first; the entry is dropped only when the delete does not throw.
        Shell.Delete(preset.FileName, true);
        this._presets.Remove(name);
        result = true;
      }
      else
      {
        result = false;
      }

      return result;
    }

    /// <summary>
    /// Enumerates this instance.
    /// </summary>
    /// <returns></returns>
    public IEnumerator<Preset> GetEnumerator()
    {
      return this._presets.Values.GetEnumerator();
    }

    public string GetFileName(string presetName)
    {
      return GetFilename(this._category, presetName);
    }

    /// <summary>
    /// Loads the presets.
    /// </summary>
    public void LoadPresets()
    {
      // Application presets load first, and both folders add through Add, which throws on a
      // duplicate key.
      this._presets.Clear();

      if (!string.IsNullOrEmpty(ApplicationPresetPath))
      {
        this.LoadPresets(ApplicationPresetPath);
      }

      if (!string.IsNullOrEmpty(PresetPath))
      {
        this.LoadPresets(PresetPath);
      }
    }

    public void Move(string currentName, string newPath)
    {
      Preset preset = this[currentName];
      // The file keeps its name, but the preset's FileName is left unchanged and still points at
      // the old location.
      string presetFilename = System.IO.Path.Combine(newPath, System.IO.Path.GetFileName(preset.FileName));

      System.IO.File.Move(preset.FileName, presetFilename);
    }

    public void Rename(string currentName, string newName)
    {
      Preset preset = this[currentName];
      string newFilename = this.GetFileName(newName);

      // File.Move throws when the target exists, and in that case the preset keeps its old name
      // and file.
      System.IO.File.Move(preset.FileName, newFilename);
      // The dictionary key is not updated, so the preset is still found under its old name.
      preset.Name = newName;
      preset.FileName = newFilename;
    }

    public void SaveLast(object token)
    {
      SaveLast(this._category, token);
    }

    public void SavePreset(string presetName, object token)
    {
      string presetFile = SaveInternal(this._category, presetName, token);

      // Saving over an existing name rewrites the file but keeps the existing entry.
      if (!this._presets.ContainsKey(presetName))
      {
        this.Add(new Preset { Name = presetName, FileName = presetFile });
      }
    }

    public bool TryGetValue(string name, out Preset preset)
    {
      return this._presets.TryGetValue(name, out preset);
    }

    #endregion

    #region Interface Implementations

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    #endregion

    #region Private Members

    private static string GetFilename(string category, string name)
    {
      // Example: PresetPath "C:\\U", category "Pens" and name "Blue" give "C:\\U\\Pens\\Blue" plus
      // the preset extension.
      return System.IO.Path.Combine(PresetPath, category, name + Resources.PresetExtension);
    }

    private static string SaveInternal(string category, string name, object token)
    {
      string fileName;

      fileName = GetFilename(category, name);
      // The category folder may not exist yet on a first save.
      Directory.CreateDirectory(System.IO.Path.GetDirectoryName(fileName));

      // The previous file is backed up before the StreamWriter truncates it.
      Cyotek.IO.File.BackupFile(fileName);

      using (StreamWriter writer = new StreamWriter(fileName))
      {
        Json.Write(writer, token, JsonOptions.PrettyPrint | JsonOptions.WriteEnumStrings);
      }

      return fileName;
    }

    /// <summary>
    /// Adds the specified preset.
    /// </summary>
    /// <param name="preset">The preset.</param>
    private void Add(Preset preset)
    {
      // Dictionary.Add throws on a duplicate name, including names that differ only in case.
      this._presets.Add(preset.Name, preset);
    }

    /// <summary>
    /// Loads the presets from the specified path.
    /// </summary>
    /// <param name="path">The path.</param>
    private void LoadPresets(string path)
    {
      int index;

      if (!string.IsNullOrEmpty(path))
      {
        path = System.IO.Path.Combine(path, this._category);

        if (Directory.Exists(path))
        {
          // The file list comes back in no guaranteed order.
          string[] presetFiles = Directory.GetFiles(path, Resources.PresetFilter);

          index = 0;

          while (index < presetFiles.Length)
          {
            string presetFile = presetFiles[index];
            // The preset name is the file name without its extension, which is also the key used
            // for lookup.
            string name = System.IO.Path.GetFileNameWithoutExtension(presetFile);

            this.Add(new Preset { Name = name, FileName = presetFile });

            index++;
          }
        }
      }
    }

    #endregion

    #region Private Fields

    /// <summary>
    /// These names are used as file names in the category folder, so a user preset with the same
    /// name will clash with them.
    /// </summary>
    public static readonly string DefaultName = Resources.DefaultPresetName;

    public static readonly string LastUsedName = Resources.LastUsedPresetName;
    private static string _applicationPresetPreset;

    private static string _presetPath;
    private readonly string _category;

    private readonly Dictionary<string, Preset> _presets;
    /// <summary>
    /// Stored for callers through TokenType; loading and saving never read it.
    /// </summary>
    private Type _type;

    #endregion

    #region Public Properties

    public static string ApplicationPresetPath
    {
      get { return _applicationPresetPreset; }
      set { _applicationPresetPreset = value; }
    }

    public static string PresetPath
    {
      get { return _presetPath; }
      set { _presetPath = value; }
    }

    public string Category
    {
      get { return this._category; }
    }

    public int Count
    {
      get { return this._presets.Count; }
    }

    public string Path
    {
      // This is always the user folder; application presets live elsewhere.
      get { return System.IO.Path.Combine(PresetPath, this._category); }
    }

    /// <summary>
    /// Gets or sets the type of the preset token.
    /// </summary>
    /// <value>
    /// The type of the preset token.
    /// </value>
    public Type TokenType
    {
      get { return this._type; }
      set { this._type = value; }
    }

    #endregion

    #region Indexers

    public Preset this[string name]
    {
      get
      {
        Preset preset;

        if (!this._presets.TryGetValue(name, out preset))
        {
          // The indexer throws instead of returning null; use TryGetValue to test for a name.
          throw new KeyNotFoundException(string.Format(Resources.PresetNotFoundError, name));
        }

        return preset;
      }
    }

    #endregion
  }
}
