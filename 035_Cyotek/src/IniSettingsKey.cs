/*
 * Stores settings in an INI document, with one IniSettingsKey per section. A root key is built
 * from a file path, loads that file when it exists, and holds the path, the dirty flag and the
 * auto-save timer. Child keys created by GetSubKey share the root's document and pass their change
 * notifications and Save calls up to the root. Scalars are stored as values in the key's own
 * section. String arrays and sequences go into a separate section named after the value, holding
 * entries "0", "1" and so on. Changes mark the root dirty, and with AutoSave on a 100 ms one-shot
 * timer writes the document through TempFile.SaveFile.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Timers;
using Cyotek.Collections;
using Cyotek.Ini;

namespace Cyotek
{
  public class IniSettingsKey : SettingsKey
  {
    #region Constants

    /// <summary>
    /// Splits stored text into lines in GetStringArray when a value is neither an array section nor
    /// already an array.
    /// </summary>
    private static readonly char[] _separator = new char[] { '\n' };

    #endregion Constants

    #region Fields

    /// <summary>
    /// Shared by reference between a root key and every child key made from it, so all of them edit
    /// one document.
    /// </summary>
    private readonly IniDocument _document;

    private readonly object _lock = new object();

    /// <summary>
    /// Set only for root keys; child keys leave it null, which is how Save decides to hand the call
    /// up to the root.
    /// </summary>
    private readonly string _path;

    /// <summary>
    /// Null for a root key; for a child key it is where change notifications and Save calls are
    /// forwarded.
    /// </summary>
    private readonly IniSettingsKey _rootKey;

    private readonly IniSectionToken _rootToken;

    /// <summary>
    /// Set by Changed and cleared only after SaveDocument has written the file; SaveDocument does
    /// nothing while it is false.
    /// </summary>
    private bool _isDirty;

    /// <summary>
    /// Created lazily by Changed the first time a change happens with AutoSave on; only the root
    /// key gets one, because child keys forward their changes.
    /// </summary>
    private Timer _timer;

    #endregion Fields

    #region Constructors

    public IniSettingsKey()
      : this(IniSettingsKey.DefaultFileName)
    {
    }

    public IniSettingsKey(string fileName)
      : this(fileName, "Settings")
    {
    }

    /// <summary>
    /// The file is loaded before CreateSection is called; a missing file just leaves the document
    /// empty rather than failing.
    /// </summary>
    public IniSettingsKey(string fileName,
                          string name)
    {
      this._path = fileName;
      this._document = new IniDocument();
      if (File.Exists(this._path))
      {
        this._document.Load(this._path);
      }
      this._rootToken = (IniSectionToken)this._document.CreateSection(name);
    }

    /// <summary>
    /// Child key constructor: shares the root's document, but has no path and no timer of its own.
    /// </summary>
    public IniSettingsKey(IniSettingsKey rootKey,
                          IniSectionToken rootElement)
    {
      this._rootKey = rootKey;
      this._document = rootKey._document;
      this._rootToken = rootElement;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// CreateUserSettingsKey creates this folder when needed; the constructors do not.
    /// </summary>
    public static string DefaultFileName
    {
      get
      {
        return Path.Combine(ApplicationEnvironment.UserSettingsFolder, "settings.ini");
      }
    }

    public bool IsDirty
    {
      get { return this._isDirty; }
    }

    public override string Name
    {
      get
      {
        return this._rootToken.Name;
      }
      set
      {
        this._rootToken.Name = value;
      }
    }

    public override int SubKeyCount
    {
      get
      {
        return this.GetSubTokensInternal().Length;
      }
    }

    public override int ValueCount
    {
      get
      {
        return this.GetValuesInternal().Length;
      }
    }

    #endregion Properties

    #region Public Methods

    /// <summary>
    /// Picks the settings file. An .ini beside the executable wins if it already exists; otherwise
    /// that file is used only when the startup folder is not protected and a probe write succeeds,
    /// and the per-user file is used instead. For an executable app.exe, the local file is app.ini
    /// and the seed file is app.default.ini.
    /// </summary>
    public static IniSettingsKey CreateUserSettingsKey()
    {
      string userPath;
      string localPath;

      localPath = Path.ChangeExtension(ApplicationEnvironment.ExecutablePath, ".ini");
      userPath = IniSettingsKey.DefaultFileName;

      string path;

      if (File.Exists(localPath))
      {
        path = localPath;
      }
      else
      {
        if (Cyotek.IO.Directory.IsProtectedFolder(ApplicationEnvironment.StartupPath))
        {
          path = userPath;
        }
        else
        {
          // Probes writability by creating and then deleting an empty file; any exception sends
          // the settings to the per-user path.
          try
          {
            File.WriteAllText(localPath, string.Empty);
            File.Delete(localPath);
            path = localPath;
          }
          catch
          {
            path = userPath;
          }
        }
      }

      // Only the per-user path may sit in a folder that does not exist yet, so the directory is
      // created before anything is copied there.
      if (string.Equals(path, userPath))
      {
        string folder;

        folder = Path.GetDirectoryName(path);
        if (!Directory.Exists(folder))
        {
          Directory.CreateDirectory(folder);
        }
      }

      // create if not existing
      if (!File.Exists(path))
      {
        // Seeds a new settings file from the .default.ini next to the executable when one exists;
        // otherwise no file is created here.
        string defaultPath;

        defaultPath = Path.ChangeExtension(ApplicationEnvironment.ExecutablePath, ".default.ini");
        if (File.Exists(defaultPath))
        {
          File.Copy(defaultPath, path);
        }
      }

      return new IniSettingsKey(path);
    }

    /// <summary>
    /// Sections are removed at document level, whichever key this is called on, which matches how
    /// GetSubToken looks them up.
    /// </summary>
    public override void DeleteSubKey(string keyName)
    {
      this._document.DeleteSection(keyName);
    }

    /// <summary>
    /// No change notification is raised here, so this removal on its own does not mark the document
    /// dirty or start an auto-save.
    /// </summary>
    public override void DeleteValue(string valueName)
    {
      this._rootToken.ChildTokens.Remove(valueName);
    }

    /// <summary>
    /// Reads arrays in either stored form: a section with entries "0", "1" and so on, or a single
    /// value split on line breaks.
    /// </summary>
    public override string[] GetStringArray(string valueName,
                                            string[] defaultValue)
    {
      IniSectionToken section;
      string[] values;

      section = this.GetSubToken(valueName) as IniSectionToken;

      if (section != null)
      {
        int i;
        List<string> lines;
        string line;

        i = 0;
        lines = new List<string>();
        // Reads consecutive numeric names until the first one is missing, so a gap ends the array:
        // entries 0, 1 and 3 return only the first two.
        do
        {
          line = section.GetValue(i.ToString(), null);

          if (line != null)
          {
            lines.Add(line);
          }

          i++;
        } while (line != null);

        values = lines.ToArray();
      }
      else
      {
        object value;

        value = this.GetValue(valueName, null);
        if (value != null)
        {
          // GetValue already turns multi-line strings into arrays, so this cast catches them.
          // Single-line text is split below, and an empty string leaves values null, so the
          // default is returned.
          values = value as string[];

          if (values == null)
          {
            string valueString;

            valueString = value.ToString();

            if (!string.IsNullOrEmpty(valueString))
            {
              values = valueString.Split(IniSettingsKey._separator, StringSplitOptions.None);
            }
          }
        }
        else
        {
          values = null;
        }
      }

      return values ?? defaultValue;
    }

    /// <summary>
    /// Sections are looked up and created at document level. Each call returns a new wrapper over
    /// the same section token, and creating a section raises a notification that marks the root
    /// dirty.
    /// </summary>
    public override SettingsKey GetSubKey(string keyName)
    {
      IniToken token;

      token = this.GetSubToken(keyName);
      if (token == null)
      {
        lock (this._lock)
        {
          token = this._document.CreateSection(keyName);
          this.OnPropertyChanged(new PropertyChangedEventArgs(keyName));
        }
      }

      return new IniSettingsKey(this, (IniSectionToken)token);
    }

    public override string[] GetSubKeyNames()
    {
      IniSectionToken[] tokens;
      string[] names;

      tokens = this.GetSubTokensInternal();
      names = new string[tokens.Length];

      for (int i = 0; i < tokens.Length; i++)
      {
        names[i] = tokens[i].Name;
      }

      return names;
    }

    /// <summary>
    /// A string result containing '\n', including a string default, comes back as a string array:
    /// "a\r\nb" is normalized to "a\nb" and returned as {"a", "b"}.
    /// </summary>
    public override object GetValue(string valueName,
                                    object defaultValue)
    {
      IniValueToken value;
      object result;

      value = this.GetValueToken(valueName);

      result = value != null ? value.Value : defaultValue;

      if (result is string && ((string)result).IndexOf('\n') != -1)
      {
        string s;

        s = (string)result;
        s = s.NormalizeLinebreaks(LinebreakStyle.Unix);
        result = s.SplitEx('\n').ToArray();
      }

      return result;
    }

    public override string[] GetValueNames()
    {
      IniValueToken[] tokens;
      string[] names;

      tokens = this.GetValuesInternal();
      names = new string[tokens.Length];

      for (int i = 0; i < tokens.Length; i++)
      {
        names[i] = tokens[i].Name;
      }

      return names;
    }

    /// <summary>
    /// Root keys save their own document, and child keys, having no path, pass the call to the
    /// root. Nothing is written unless the root is dirty.
    /// </summary>
    public override void Save()
    {
      if (!string.IsNullOrEmpty(this._path))
      {
        this.SaveDocument();
      }
      else
      {
        if (this._rootKey != null)
        {
          this._rootKey.Save();
        }
      }
    }

    /// <summary>
    /// Stored as CSV text of name, point size and style, with the size in the invariant culture so
    /// a value like 9.75 reads back the same in any locale; a null font stores an empty string.
    /// </summary>
    public override void SaveSetting(string valueName, Font font)
    {
      if (font != null)
      {
        this.SaveSetting(valueName, font.Name.ToCsvString() + ',' + font.SizeInPoints.ToString(CultureInfo.InvariantCulture) + ',' + font.Style.GetName().ToCsvString());
      }
      else
      {
        this.SaveSetting(valueName, string.Empty);
      }
    }

    /// <summary>
    /// Splits the stored text with quote handling, which reverses the format written by
    /// SaveSetting(string, Font).
    /// </summary>
    public override Font GetFont(string valueName, Font defaultFont)
    {
      return this.GetFont(this.GetString(valueName).QuotedSplit(','), defaultFont);
    }

    /// <summary>
    /// A null value deletes an existing entry; a non-null value raises a notification only when
    /// SetValue reports a change.
    /// </summary>
    public override void SaveSetting(string valueName,
                                     string value)
    {
      IniValueToken token;

      token = this.GetValueToken(valueName);

      if (value != null && this._rootToken.SetValue(valueName, value))
      {
        this.OnPropertyChanged(new PropertyChangedEventArgs(valueName));
      }
      else
      {
        if (value == null && token != null)
        {
          this._rootToken.ChildTokens.Remove(token);
          this.OnPropertyChanged(new PropertyChangedEventArgs(valueName));
        }
      }
    }

    /// <summary>
    /// String arrays and other string sequences are written as a section named after the value, one
    /// entry per item; any other non-null value is stored as text via ToString. A null or sequence
    /// value first removes an existing scalar entry of the same name.
    /// </summary>
    public override void SaveSetting(string valueName,
                                     object value)
    {
      IniValueToken token;
      bool changed;

      token = this.GetValueToken(valueName);
      changed = false;

      if (token != null)
      {
        if (value == null || value is string[] || value is IEnumerable<string>)
        {
          // array, remove
          this._rootToken.ChildTokens.Remove(token);
          changed = true;
        }
      }

      string[] values;

      values = value as string[];

      if (values != null)
      {
        IniSectionToken section;

        section = (IniSectionToken)this._document.CreateSection(valueName);

        // Removes stale entries before writing: if three items were saved before and one is saved
        // now, entries "1" and "2" are dropped and "0" is overwritten.
        changed = IniSettingsKey.ClearOutValues(section, values.Length);

        for (int j = 0; j < values.Length; j++)
        {
          if (section.SetValue(j.ToString(), values[j]))
          {
            changed = true;
          }
        }
      }
      else
      {
        IEnumerable<string> collection;

        collection = value as IEnumerable<string>;

        if (collection != null)
        {
          IniSectionToken section;
          int j;

          section = (IniSectionToken)this._document.CreateSection(valueName);
          j = 0;

          foreach (string line in collection)
          {
            if (section.SetValue(j.ToString(), line))
            {
              changed = true;
            }

            j++;
          }
          // The length of a general sequence is known only after enumerating it, so leftover
          // entries are cleared afterwards.
          if (IniSettingsKey.ClearOutValues(section, j))
          {
            changed = true;
          }
        }
        else
        {
          if (value != null)
          {
            changed = this._rootToken.SetValue(valueName, value.ToString());
          }
        }
      }

      if (changed)
      {
        this.OnPropertyChanged(new PropertyChangedEventArgs(valueName));
      }
    }

    public override void SaveSetting(string valueName,
                                     IEnumerable<string> value)
    {
      // The cast routes the call to the object overload, which handles sequences, instead of
      // calling this overload again.
      this.SaveSetting(valueName, (object)value);
    }

    #endregion Public Methods

    #region Protected Methods

    /// <summary>
    /// A running timer means an auto-save is still pending, so the document is saved now, before
    /// the timer is torn down.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (this._timer != null)
        {
          if (this._timer.Enabled)
          {
            this._timer.Stop();

            this.Save();
          }

          this._timer.Elapsed -= this.Timer_Elapsed;
          this._timer.Dispose();
          this._timer = null;
        }
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Child keys mark their root dirty, since only the root owns the file path and the timer.
    /// </summary>
    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      base.OnPropertyChanged(e);

      if (this._rootKey != null)
      {
        this._rootKey.Changed();
      }
      else
      {
        this.Changed();
      }
    }

    #endregion Protected Methods

    #region Private Methods

    /// <summary>
    /// Walks backwards so RemoveAt does not shift entries not yet visited. Only value tokens are
    /// checked: with highestIndex 2, entries "0" and "1" stay, while "2" or a non-numeric name is
    /// removed.
    /// </summary>
    private static bool ClearOutValues(IniSectionToken section,
                                       int highestIndex)
    {
      bool changed;
      IniTokenCollection tokens;

      changed = false;
      tokens = section.ChildTokens;

      for (int i = tokens.Count; i > 0; i--)
      {
        IniToken token;

        token = tokens[i - 1];
        if (token.Type == IniTokenType.Value)
        {
          int j;

          if (!int.TryParse(token.Name, out j) || j >= highestIndex)
          {
            tokens.RemoveAt(i - 1);
            changed = true;
          }
        }
      }

      return changed;
    }

    /// <summary>
    /// Counts matches first so the result array has the exact size, and returns a shared empty
    /// array when nothing matches.
    /// </summary>
    private static T[] GetTokens<T>(IniTokenCollection tokens)
      where T : IniToken
    {
      int count;
      T[] matches;

      count = 0;
      for (int i = 0; i < tokens.Count; i++)
      {
        if (tokens[i] is T)
        {
          count++;
        }
      }

      if (count > 0)
      {
        matches = new T[count];

        int k;

        k = 0;

        for (int i = 0; i < tokens.Count; i++)
        {
          T token;

          token = tokens[i] as T;

          if (token != null)
          {
            matches[k] = token;
            k++;
          }
        }
      }
      else
      {
        matches = EmptyArray<T>.Empty;
      }

      return matches;
    }

    private IniToken GetSubToken(string keyName)
    {
      return this._document.GetSection(keyName);
    }

    /// <summary>
    /// A root key lists the document's sections; a child key lists the sections nested inside its
    /// own section.
    /// </summary>
    private IniSectionToken[] GetSubTokensInternal()
    {
      return IniSettingsKey.GetTokens<IniSectionToken>(this._rootKey == null ? this._document.ChildTokens : this._rootToken.ChildTokens);
    }

    private IniValueToken GetValueToken(string valueName)
    {
      return this._rootToken.GetValueToken(valueName);
    }

    private IniValueToken[] GetValuesInternal()
    {
      return IniSettingsKey.GetTokens<IniValueToken>(this._rootToken.ChildTokens);
    }

    /// <summary>
    /// The timer is stopped under the lock before writing. The dirty flag is cleared only after
    /// SaveFile returns, so a save that throws leaves it set.
    /// </summary>
    private void SaveDocument()
    {
      if (this._isDirty)
      {
        lock (this._lock)
        {
          if (this._timer != null)
          {
            this._timer.Stop();
          }

          IO.TempFile.SaveFile(this._path, this.SaveDocument, true);

          this._isDirty = false;
        }
      }
    }

    private void SaveDocument(string path)
    {
      this._document.Save(path);
    }

    /// <summary>
    /// Runs on a thread-pool thread, as System.Timers.Timer does without a synchronizing object.
    /// </summary>
    private void Timer_Elapsed(object sender, ElapsedEventArgs e)
    {
      this._timer.Stop();

      this.SaveDocument();
    }

    /// <summary>
    /// With AutoSave off, a change only sets the dirty flag and is written on an explicit Save.
    /// </summary>
    private void Changed()
    {
      this._isDirty = true;

      if (this.AutoSave)
      {
        if (this._timer == null)
        {
          // One-shot 100 ms timer, because AutoReset is false; its Elapsed handler calls
          // SaveDocument.
          this._timer = new Timer
          {
            Interval = 100,
            Enabled = true,
            AutoReset = false
          };
          this._timer.Elapsed += this.Timer_Elapsed;
        }

        this._timer.Start();
      }
    }

    #endregion Private Methods
  }
}
