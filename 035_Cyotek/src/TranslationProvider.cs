using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace Cyotek
{
  /// <summary>
  /// Static translation store for one language at a time. Keys are looked up in an in-memory
  /// dictionary that fills on demand, one key prefix at a time, from the user folder first and then
  /// the application folder.
  /// </summary>
  public static class TranslationProvider
  {
    #region Constants

    private const string _dataFileName = @"language.dat";

    private const string _sourceFileName = @"language.txt";

    #endregion

    #region Fields

    private static readonly object _lock = new object();

    private static LanguageData _language;

    /// <summary>
    /// Gates every lookup: while false, TryTranslate reports nothing found and the TranslateText
    /// helpers leave controls untouched.
    /// </summary>
    private static bool _languageFoldersPresent;

    private static string _path;

    /// <summary>
    /// Set after the first read failure and cleared only by Reset, so once a file fails to read no
    /// further file reads are attempted until the next Reset.
    /// </summary>
    private static bool _reading;

    private static TranslationNotFoundCallback _translationNotFoundCallback;

    private static string _userPath;

    #endregion

    #region Events

    public static event EventHandler<ExceptionEventArgs> Exception;

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the current language data.
    /// </summary>
    /// <value>
    /// The data.
    /// </value>
    public static LanguageData Language
    {
      get { return _language; }
      set { _language = value; }
    }

    /// <summary>
    /// Gets a value indicating whether the language folders in the search paths exist.
    /// </summary>
    public static bool LanguageFoldersPresent
    {
      get { return _languageFoldersPresent; }
    }

    public static string LanguagePath
    {
      get
      {
        // Defaults lazily to a "Languages" folder beside the application base directory; the Reset
        // also re-checks folder status and clears cached entries.
        if (string.IsNullOrEmpty(_path))
        {
          _path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages");

          Reset();
        }

        return _path;
      }
      set
      {
        if (!string.Equals(_path, value))
        {
          _path = value;
          // Unlike the user path setter, this does not clear the dictionary, so entries read from
          // the previous folder stay cached.
          _languageFoldersPresent = CheckLanguageFolderStatus();
        }
      }
    }

    /// <summary>
    /// Gets or sets the notification callback triggered when a key cannot be resolved into a string.
    /// </summary>
    /// <value>
    /// The not found callback.
    /// </value>
    public static TranslationNotFoundCallback NotFoundCallback
    {
      get { return _translationNotFoundCallback; }
      set { _translationNotFoundCallback = value; }
    }

    /// <summary>
    /// Gets or sets the current user language path.
    /// </summary>
    /// <value>
    /// The user path.
    /// </value>
    public static string UserLanguagePath
    {
      get { return _userPath; }
      set
      {
        if (!string.Equals(_userPath, value))
        {
          _userPath = value;
          // Clearing the dictionary here makes later lookups re-read prefixes from the new user
          // folder.
          Reset();
        }
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Initializes language support with the current UI culture of the thread.
    /// </summary>
    public static void Initialize()
    {
      Initialize(null);
    }

    /// <summary>
    /// Initializes language support with a specified language.
    /// </summary>
    /// <param name="languageCode">The language code.</param>
    public static void Initialize(string languageCode)
    {
      CultureInfo uiCulture;

      // A null, empty or whitespace code falls back to the thread's UI culture; only the
      // two-letter code is kept, so "en-GB" and "en-US" share one folder.
      uiCulture = string.IsNullOrWhiteSpace(languageCode) ? Thread.CurrentThread.CurrentUICulture : new CultureInfo(languageCode);
      _language = new LanguageData
      {
        TwoLetterLanguageCode = uiCulture.TwoLetterISOLanguageName
      };
      // Must run after the new LanguageData is assigned so folder status is evaluated and the
      // read-failure flag is cleared for it.
      Reset();
    }

    /// <summary>
    /// Simple inline function that determines whether a type can be localized or not.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <returns>
    ///   <c>true</c> if this instance is localizable; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsLocalizable(this Type type)
    {
      string key;

      return IsLocalizable(type, out key);
    }

    /// <summary>
    /// Determines whether the specified type is localizable.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <param name="key">The key.</param>
    /// <returns>
    ///   <c>true</c> if the specified type is localizable; otherwise, <c>false</c>.
    /// </returns>
    public static bool IsLocalizable(this Type type, out string key)
    {
      LocalizableAttribute attribute;
      bool result;

      attribute = type.GetAttribute<LocalizableAttribute>(true);
      if (attribute != null)
      {
        result = attribute.IsLocalizable;
        key = attribute.LocalizationKey;
      }
      else
      {
        result = false;
        key = null;
      }

      return result;
    }

    public static LanguageData Load(CultureInfo cultureInfo, string fileName)
    {
      // Reads the whole file with no prefix filter into a fresh LanguageData, leaving the current
      // Language untouched; a missing file gives an empty dictionary.
      return LoadCore(cultureInfo.TwoLetterISOLanguageName, fileName);
    }

    /// <summary>
    /// Translates the specified key.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <returns></returns>
    public static string Translate(string key)
    {
      return Translate(key, '\0');
    }

    /// <summary>
    /// Translates the specified key.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="accelerator">The accelerator.</param>
    /// <returns></returns>
    public static string Translate(string key, char accelerator)
    {
      string result;

      if (!TryTranslate(key, out result))
      {
        OnTranslationNotFound(key);
        // Missing keys render as "!!" plus the key so they stand out in the UI; no accelerator is
        // applied to this marker.
        result = "!!" + key;
      }
      else if (accelerator != '\0')
      {
        result = result.AddMnemonic(accelerator);
      }

      return result;
    }

    /// <summary>
    /// Translates the format.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="args">The additional arguments.</param>
    public static string TranslateFormat(string key, params object[] args)
    {
      return TranslateFormat(key, '\0', args);
    }

    /// <summary>
    /// Translates the format.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="accelerator">The accelerator.</param>
    /// <param name="args">The additional arguments.</param>
    public static string TranslateFormat(string key, char accelerator, params object[] args)
    {
      // The translated text is the format string, so braces in a translation must be valid format
      // items or string.Format throws.
      return string.Format(Translate(key, accelerator), args);
    }

    /// <summary>
    /// Translates the format.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="arg0">The arg0.</param>
    public static string TranslateFormat(string key, object arg0)
    {
      return TranslateFormat(key, '\0', arg0);
    }

    /// <summary>
    /// Translates the format.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="accelerator">The accelerator.</param>
    /// <param name="arg0">The arg0.</param>
    public static string TranslateFormat(string key, char accelerator, object arg0)
    {
      return string.Format(Translate(key, accelerator), arg0);
    }

    /// <summary>
    /// Translates the format.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="arg0">The arg0.</param>
    /// <param name="arg1">The arg1.</param>
    public static string TranslateFormat(string key, object arg0, object arg1)
    {
      return TranslateFormat(key, '\0', arg0, arg1);
    }

    /// <summary>
    /// Translates the format.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="accelerator">The accelerator.</param>
    /// <param name="arg0">The arg0.</param>
    /// <param name="arg1">The arg1.</param>
    /// <param name="arg2">The arg2.</param>
    public static string TranslateFormat(string key, char accelerator, object arg0, object arg1, object arg2)
    {
      return string.Format(Translate(key, accelerator), arg0, arg1, arg2);
    }

    /// <summary>
    /// Translates the format.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="arg0">The arg0.</param>
    /// <param name="arg1">The arg1.</param>
    /// <param name="arg2">The arg2.</param>
    public static string TranslateFormat(string key, object arg0, object arg1, object arg2)
    {
      return TranslateFormat(key, '\0', arg0, arg1, arg2);
    }

    /// <summary>
    /// Translates the format.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="accelerator">The accelerator.</param>
    /// <param name="arg0">The arg0.</param>
    /// <param name="arg1">The arg1.</param>
    public static string TranslateFormat(string key, char accelerator, object arg0, object arg1)
    {
      return string.Format(Translate(key, accelerator), arg0, arg1);
    }

    [Obsolete("Use Cyotek.Windows.Forms.TranslationServices", true)]
    public static void TranslateText(this Control control, string key)
    {
      TranslateText(control, key, '\0');
    }

    [Obsolete("Use Cyotek.Windows.Forms.TranslationServices", true)]
    public static void TranslateText(this Control control, string key, char accelerator)
    {
      if (_languageFoldersPresent)
      {
        control.Text = Translate(key, accelerator);
      }
    }

    [Obsolete("Use Cyotek.Windows.Forms.TranslationServices", true)]
    public static void TranslateText(this ToolStripItem toolStripItem, string key)
    {
      TranslateText(toolStripItem, key, '\0');
    }

    [Obsolete("Use Cyotek.Windows.Forms.TranslationServices", true)]
    public static void TranslateText(this ToolStripItem toolStripItem, string key, char accelerator)
    {
      if (_languageFoldersPresent)
      {
        toolStripItem.Text = Translate(key, accelerator);
      }
    }

    [Obsolete("Use Cyotek.Windows.Forms.TranslationServices", true)]
    public static void TranslateTextWithFormat(this Control control, string key, params object[] args)
    {
      TranslateTextWithFormat(control, key, '\0', args);
    }

    [Obsolete("Use Cyotek.Windows.Forms.TranslationServices", true)]
    public static void TranslateTextWithFormat(this Control control, string key, char accelerator, params object[] args)
    {
      if (_languageFoldersPresent)
      {
        control.Text = string.Format(Translate(key, accelerator), args);
      }
    }

    [Obsolete("Use Cyotek.Windows.Forms.TranslationServices", true)]
    public static void TranslateTextWithFormat(this Control control, string key, object arg0)
    {
      TranslateTextWithFormat(control, key, '\0', arg0);
    }

    [Obsolete("Use Cyotek.Windows.Forms.TranslationServices", true)]
    public static void TranslateTextWithFormat(this Control control, string key, char accelerator, object arg0)
    {
      if (_languageFoldersPresent)
      {
        control.Text = string.Format(Translate(key, accelerator), arg0);
      }
    }

    [Obsolete("Use Cyotek.Windows.Forms.TranslationServices", true)]
    public static void TranslateTextWithFormat(this Control control, string key, object arg0, object arg1)
    {
      TranslateTextWithFormat(control, key, '\0', arg0, arg1);
    }

    [Obsolete("Use Cyotek.Windows.Forms.TranslationServices", true)]
    public static void TranslateTextWithFormat(this Control control, string key, char accelerator, object arg0, object arg1, object arg2)
    {
      if (_languageFoldersPresent)
      {
        control.Text = string.Format(Translate(key, accelerator), arg0, arg1, arg2);
      }
    }

    [Obsolete("Use Cyotek.Windows.Forms.TranslationServices", true)]
    public static void TranslateTextWithFormat(this Control control, string key, object arg0, object arg1, object arg2)
    {
      TranslateTextWithFormat(control, key, '\0', arg0, arg1, arg2);
    }

    [Obsolete("Use Cyotek.Windows.Forms.TranslationServices", true)]
    public static void TranslateTextWithFormat(this Control control, string key, char accelerator, object arg0, object arg1)
    {
      if (_languageFoldersPresent)
      {
        control.Text = string.Format(Translate(key, accelerator), arg0, arg1);
      }
    }

    /// <summary>
    /// Attempts to translate a key into a value. If the key is not found, then the specified default value is returned.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="fallback">The default value to return.</param>
    /// <returns>
    /// The translated value. If the key is not found, then the <paramref name="fallback" /> is returned.
    /// </returns>
    public static string TranslateWithFallback(string key, string fallback)
    {
      return TranslateWithFallback(key, '\0', fallback);
    }

    /// <summary>
    /// Attempts to translate a key into a value. If the key is not found, then the specified default value is returned.
    /// </summary>
    /// <param name="key">The key.</param>
    /// <param name="accelerator">The accelerator.</param>
    /// <param name="fallback">The default value to return.</param>
    /// <returns>
    /// The translated value. If the key is not found, then the <paramref name="fallback" /> is returned.
    /// </returns>
    public static string TranslateWithFallback(string key, char accelerator, string fallback)
    {
      string result;

      if (!TryTranslate(key, out result))
      {
        result = fallback;
      }

      // The accelerator is applied to the fallback as well; a null fallback with an accelerator
      // would be dereferenced.
      if (accelerator != '\0')
      {
        result = result.AddMnemonic(accelerator);
      }

      return result;
    }

    public static string TranslateYesNo(bool value)
    {
      return TranslateYesNo(value, "Program.Common.Yes", "Program.Common.No");
    }

    public static string TranslateYesNo(bool value, string yesKey, string noKey)
    {
      return value
        ? TranslateWithFallback(yesKey, "Yes")
        : TranslateWithFallback(noKey, "No");
    }

    /// <summary>
    /// Attempts to translate the specified key.
    /// </summary>
    /// <param name="key">The key to translate.</param>
    /// <param name="value">When this method returns, contains the translated key, if successful;
    /// otherwise, null.</param>
    /// <returns>
    ///   <c>true</c> if translation was successful; otherwise, <c>false</c>.
    /// </returns>
    public static bool TryTranslate(string key, out string value)
    {
      bool result;

      if (_languageFoldersPresent)
      {
        Dictionary<string, string> dictionary;

        dictionary = _language.Dictionary;
        // First lookup is made without the lock; the dictionary is only filled under the lock, so
        // a miss is checked again once the lock is held.
        result = dictionary.TryGetValue(key, out value);

        if (!result)
        {
          int dot;
          string subKey;

          // Lazy loading reads the keys sharing the key's prefix, up to its first dot; a key
          // without a dot (a plain word such as "Untitled") is its own prefix.
          dot = key.IndexOf('.');
          if (dot == -1)
          {
            dot = key.Length - 1;
          }

          if (dot != -1)
          {
            // The prefix includes the dot, e.g. "Program.Common.Yes" loads every key beginning
            // with "Program.".
            subKey = key.Substring(0, dot + 1);

            // is in user folder?
            string file;

            file = GetUserTranslationPath(_language.TwoLetterLanguageCode);
            if (File.Exists(file))
            {
              lock (_lock)
              {
                // Re-check after taking the lock so another thread's load of the same prefix is
                // not repeated.
                result = dictionary.TryGetValue(key, out value);

                if (!result)
                {
                  // User entries are read first; AddTranslation never overwrites, so user values
                  // take precedence over application values for the same key.
                  ReadLanguage(file, dictionary, subKey);
                  result = dictionary.TryGetValue(key, out value);
                }
              }
            }

            // not in user folder, try the application folder
            if (!result)
            {
              file = GetTranslationPath(_language.TwoLetterLanguageCode);
              if (File.Exists(file))
              {
                lock (_lock)
                {
                  result = dictionary.TryGetValue(key, out value);

                  if (!result)
                  {
                    ReadLanguage(file, dictionary, subKey);
                    result = dictionary.TryGetValue(key, out value);
                  }
                }
              }
            }
          }
        }
      }
      else
      {
        result = false;
        value = null;
      }

      return result;
    }

    private static void AddTranslation(Dictionary<string, string> dictionary, string key, string value)
    {
      // First value wins: duplicate keys in a file, or a key already supplied by the user file,
      // are ignored. Values are interned to share identical strings.
      if (!dictionary.ContainsKey(key))
      {
        dictionary.Add(key, string.Intern(value));
      }
    }

    private static bool CheckLanguageFolderStatus()
    {
      // Reading LanguagePath, not _path, applies the default folder when none is set. Either the
      // application or the user folder existing is enough.
      return (!string.IsNullOrEmpty(LanguagePath) && Directory.Exists(_path)) || (!string.IsNullOrEmpty(_userPath) && Directory.Exists(_userPath));
    }

    private static string GetFullTranslationPath(string path)
    {
      string dataPath;

      dataPath = Path.Combine(path, _dataFileName);
      // A compiled .dat file takes precedence over the .txt source in the same folder.
      if (!File.Exists(dataPath))
      {
        dataPath = Path.Combine(path, _sourceFileName);
      }

      return dataPath;
    }

    private static string GetLanguagePath(string path, string name)
    {
      return Path.Combine(path, name);
    }

    private static string GetTranslationPath(string name)
    {
      return GetFullTranslationPath(GetLanguagePath(_path, name));
    }

    private static string GetUserTranslationPath(string name)
    {
      // With no user path this returns null, and File.Exists(null) is false, so the user step is
      // skipped.
      return _userPath == null ? null : GetFullTranslationPath(GetLanguagePath(_userPath, name));
    }

    private static LanguageData LoadCore(string name, string fileName)
    {
      LanguageData result;

      result = new LanguageData
      {
        TwoLetterLanguageCode = name
      };

      if (File.Exists(fileName))
      {
        ReadLanguage(fileName, result.Dictionary, null);
      }

      return result;
    }

    private static void ReadLanguage(string fileName, Dictionary<string, string> dictionary, string prefix)
    {
      if (!_reading)
      {
        try
        {
          // The extension picks the format: .txt is read as text lines, any other extension as the
          // binary layout.
          if (string.Equals(Cyotek.IO.Path.GetExtension(fileName), ".txt", StringComparison.OrdinalIgnoreCase))
          {
            using (TextReader reader = new StreamReader(fileName))
            {
              ReadLanguage(reader, dictionary, prefix);
            }
          }
          else
          {
            using (var reader = File.OpenRead(fileName))
            {
              ReadLanguage(reader, dictionary, prefix);
            }
          }
        }
        catch (Exception ex)
        {
          // Errors are not rethrown; they are reported through the Exception event once and
          // further reads are suppressed.
          _reading = true;

          OnException(new ExceptionEventArgs(ex));
        }
      }
    }

    private static void OnException(ExceptionEventArgs e)
    {
      var handler = Exception;
      handler?.Invoke(null, e);
    }

    private static void ReadLanguage(Stream stream, Dictionary<string, string> dictionary, string prefix)
    {
      string magic;
      int fileVersion;

      // Binary layout: 4-character marker, 16-bit version, 32-bit entry count, then key/value
      // string pairs. Any other marker or version adds nothing.
      magic = stream.ReadString(4);
      fileVersion = stream.ReadUInt16LittleEndian();

      if (magic == ".lng" && fileVersion == 1)
      {
        int entries;
        bool any;

        entries = stream.ReadUInt32LittleEndian();

        any = false;
        for (int i = 0; i < entries; i++)
        {
          string key;
          string value;

          key = stream.ReadStringLittleEndian();
          value = stream.ReadStringLittleEndian().ToLiteral();

          // Stops at the first non-matching key after a matching run, which assumes entries
          // sharing a prefix are stored together; scattered entries of the same prefix would be
          // missed.
          if (prefix == null || key.StartsWith(prefix))
          {
            AddTranslation(dictionary, key, value);
            any = true;
          }
          else if (any)
          {
            break;
          }
        }
      }
    }

    private static void ReadLanguage(TextReader reader, Dictionary<string, string> dictionary, string prefix)
    {
      string line;

      while ((line = reader.ReadLine()) != null)
      {
        // Blank lines and lines starting with ';' are skipped. Each entry is "key: value", split
        // at the first colon so values may contain colons.
        if (!string.IsNullOrWhiteSpace(line) && line[0] != ';')
        {
          int index;

          index = line.IndexOf(':');

          if (index != -1)
          {
            string key;
            string value;

            key = line.Substring(0, index).Trim();

            // The ContainsKey test skips the value conversion for keys already loaded; lines
            // without a colon are ignored.
            if (prefix == null || (key.StartsWith(prefix) && !dictionary.ContainsKey(key)))
            {
              value = line.Substring(index + 1).Trim().ToLiteral();

              AddTranslation(dictionary, key, value);
            }
          }
        }
      }
    }

    private static void OnTranslationNotFound(string key)
    {
      Trace.WriteLine("Translation NOT Found: " + key);

      // The callback receives the current two-letter code; Translate dereferences _language here,
      // so Initialize must have run first.
      _translationNotFoundCallback?.Invoke(_language.TwoLetterLanguageCode, key);
    }

    /// <summary>
    /// Resets this instance.
    /// </summary>
    private static void Reset()
    {
      _languageFoldersPresent = CheckLanguageFolderStatus();
      _reading = false;
      if (_language != null)
      {
        _language.Dictionary.Clear();
      }
    }
    #endregion

    #region Nested Types

    public delegate void TranslationNotFoundCallback(string languageCode, string key);

    #endregion
  }
}
