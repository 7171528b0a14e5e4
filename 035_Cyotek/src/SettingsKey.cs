/*
 * Defines an abstract settings store. Derived stores supply naming, key and value listing, raw
 * GetValue and the two abstract SaveSetting overloads. Every typed getter reads through GetValue
 * or GetString, parses text with the invariant culture and falls back to a default when the value
 * is missing or does not parse. The typed setters turn values into invariant text before handing
 * them to the store, so a matching getter can parse back what a setter wrote. Static members
 * provide a shared default store and cached default fonts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;

namespace Cyotek
{
  /// <summary>
  /// Base class of the settings stores (registry, INI, XML, memory): typed getters and setters
  /// built on the few storage members each store implements.
  /// </summary>
  public abstract class SettingsKey : INotifyPropertyChanged, IDisposable
  {
    #region Constants

    public const string DefaultAlwaysOnTop = "AlwaysOnTop";

    #endregion

    #region Static Fields

    private static SettingsKey _defaultSettings;

    private static Font _defaultFixedFont;

    private static Font _defaultWindowFont;

    #endregion

    #region Fields

    /// <summary>
    /// Defaults to true; this class only stores the flag.
    /// </summary>
    private bool _autoSave = true;

    private bool _isDisposed;

    #endregion

    #region Events

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion

    #region Static Properties

    public static SettingsKey DefaultSettings
    {
      // Created on first read when nothing has been assigned, so setting this to null makes the
      // next read create a fresh memory store.
      get { return _defaultSettings ?? (_defaultSettings = new MemorySettingsKey()); }
      set { _defaultSettings = value; }
    }

    public static Font DefaultFixedFont
    {
      // Built once and reused: a 9 point generic monospace font.
      get { return _defaultFixedFont ?? (_defaultFixedFont = new Font(FontFamily.GenericMonospace, 9F)); }
    }

    public static Font DefaultWindowFont
    {
      // Read from SystemFonts on first use and kept, so later changes to the system font are not
      // picked up.
      get { return _defaultWindowFont ?? (_defaultWindowFont = SystemFonts.MessageBoxFont); }
    }

    #endregion

    #region Properties

    /// <summary>
    /// Whether file based keys write changes to disk by themselves shortly after each change.
    /// </summary>
    public bool AutoSave
    {
      get { return _autoSave; }
      set { _autoSave = value; }
    }

    public bool IsDisposed
    {
      get { return _isDisposed; }
    }

    public abstract string Name { get; set; }

    public abstract int SubKeyCount { get; }

    public abstract int ValueCount { get; }

    #endregion

    #region Abstract Methods

    public abstract void DeleteSubKey(string keyName);

    public abstract void DeleteValue(string valueName);

    public abstract SettingsKey GetSubKey(string keyName);

    public abstract string[] GetSubKeyNames();

    public abstract object GetValue(string valueName, object defaultValue);

    public abstract string[] GetValueNames();

    public abstract void Save();

    public abstract void SaveSetting(string valueName, string value);

    public abstract void SaveSetting(string valueName, object value);

    #endregion

    #region Methods

    public void ClearAll()
    {
      // Subkeys are deleted first, then values, through the abstract delete members.
      foreach (string name in this.GetSubKeyNames())
      {
        this.DeleteSubKey(name);
      }

      this.ClearValues();
    }

    public void ClearValues()
    {
      foreach (string name in this.GetValueNames())
      {
        this.DeleteValue(name);
      }
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    public bool GetBoolean(string valueName)
    {
      return this.GetBoolean(valueName, false);
    }

    public bool GetBoolean(string valueName, bool defaultValue)
    {
      string value;
      bool result;

      // A missing value gives null here, which fails both parses below and yields the default.
      value = this.GetString(valueName, null);

      // bool.TryParse accepts "True" or "false" in any case. Other text is tried as an integer:
      // "0" is false, "1" or "-1" is true, and "yes" gives the default.
      if (bool.TryParse(value, out result))
      {
        return result;
      }

      // registry style numeric flags
      return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out int number) ? number != 0 : defaultValue;
    }

    public byte GetByte(string valueName)
    {
      // The cast keeps only the low 8 bits in an unchecked context, so a stored 300 reads as 44.
      return (byte)this.GetInt32(valueName, 0);
    }

    public Color GetColor(string valueName)
    {
      return this.GetColor(valueName, Color.Empty);
    }

    public Color GetColor(string valueName, Color defaultValue)
    {
      string value;

      value = this.GetString(valueName, null);

      // An empty string, which SaveSetting(Color) writes for Color.Empty, comes back as the
      // default.
      if (string.IsNullOrEmpty(value))
      {
        return defaultValue;
      }

      try
      {
        // Accepts the "#RRGGBB" and named forms that ToHtml writes; any parse failure gives the
        // default.
        return ColorTranslator.FromHtml(value);
      }
      catch (Exception)
      {
        return defaultValue;
      }
    }

    public double GetDouble(string valueName)
    {
      return this.GetDouble(valueName, 0);
    }

    public double GetDouble(string valueName, double defaultValue)
    {
      // Uses the invariant culture with NumberStyles.Float: "1.5" reads as 1.5, but "1,5" or
      // "1,000" fails and gives the default.
      return double.TryParse(this.GetString(valueName, null), NumberStyles.Float, CultureInfo.InvariantCulture, out double result) ? result : defaultValue;
    }

    public T GetEnum<T>(string valueName, T defaultValue)
      where T : struct
    {
      // Case is ignored, and Enum.TryParse also accepts a number such as "3" even when no member
      // has that value.
      return Enum.TryParse(this.GetString(valueName, null), true, out T result) ? result : defaultValue;
    }

    public float GetFloat(string valueName)
    {
      return this.GetFloat(valueName, 0F);
    }

    public float GetFloat(string valueName, float defaultValue)
    {
      return float.TryParse(this.GetString(valueName, null), NumberStyles.Float, CultureInfo.InvariantCulture, out float result) ? result : defaultValue;
    }

    public Font GetFont(string valueName)
    {
      return this.GetFont(valueName, null);
    }

    public virtual Font GetFont(string valueName, Font defaultFont)
    {
      // GetString(valueName) gives an empty string rather than null for a missing value; the split
      // parts go to the protected GetFont, which decides the fallback.
      return this.GetFont(this.GetString(valueName).QuotedSplit(','), defaultFont);
    }

    public int GetInt(string valueName, int defaultValue)
    {
      return this.GetInt32(valueName, defaultValue);
    }

    public short GetInt16(string valueName)
    {
      // Truncates the same way as GetByte: a stored 70000 reads as 4464.
      return (short)this.GetInt32(valueName, 0);
    }

    public int GetInt32(string valueName)
    {
      return this.GetInt32(valueName, 0);
    }

    public int GetInt32(string valueName, int defaultValue)
    {
      object value;

      value = this.GetValue(valueName, null);

      // A boxed int, as a store may hold natively, is returned without a text round trip; anything
      // else is parsed from its ToString.
      if (value is int)
      {
        return (int)value;
      }

      return int.TryParse(value?.ToString(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int result) ? result : defaultValue;
    }

    public long GetInt64(string valueName)
    {
      // There is no default overload, so a missing or unreadable value gives 0.
      return long.TryParse(this.GetString(valueName, null), NumberStyles.Integer, CultureInfo.InvariantCulture, out long result) ? result : 0;
    }

    public string GetString(string valueName)
    {
      return this.GetString(valueName, string.Empty);
    }

    public string GetString(string valueName, string defaultValue)
    {
      object value;

      // The default is passed to the store, so it comes back here when the value is missing.
      value = this.GetValue(valueName, defaultValue);

      // multi-line values come back from some stores as arrays
      if (value is string[])
      {
        // Joined with "\n", the same separator GetStringArray splits on.
        value = string.Join("\n", (string[])value);
      }

      // Convert.ToString with the invariant culture turns a stored 1.5 into "1.5" on any machine.
      return value != null ? Convert.ToString(value, CultureInfo.InvariantCulture) : null;
    }

    public string[] GetStringArray(string valueName)
    {
      return this.GetStringArray(valueName, null);
    }

    public virtual string[] GetStringArray(string valueName, string[] defaultValue)
    {
      object value;

      value = this.GetValue(valueName, null);

      if (value == null)
      {
        return defaultValue;
      }

      // Example: the text "a\nb" gives two items, and an empty string gives one empty item.
      return value as string[] ?? value.ToString().Split('\n');
    }

    public T GetValue<T>(string valueName, T defaultValue)
    {
      object value;

      value = this.GetValue(valueName, null);

      if (value == null)
      {
        return defaultValue;
      }

      // A value of the exact type is returned as is. Otherwise the type's TypeConverter parses the
      // value's text with the invariant culture, and any failure gives the default.
      if (value is T)
      {
        return (T)value;
      }

      try
      {
        TypeConverter converter;

        converter = TypeDescriptor.GetConverter(typeof(T));

        return (T)converter.ConvertFromInvariantString(value.ToString());
      }
      catch (Exception)
      {
        return defaultValue;
      }
    }

    public void SaveSetting(string valueName, bool value)
    {
      // bool.ToString writes "True" or "False", which GetBoolean reads back.
      this.SaveSetting(valueName, value.ToString());
    }

    public void SaveSetting(string valueName, int value)
    {
      this.SaveSetting(valueName, value.ToString(CultureInfo.InvariantCulture));
    }

    public void SaveSetting(string valueName, Color value)
    {
      // An empty color is written as an empty string, so GetColor returns its default for it.
      this.SaveSetting(valueName, value.IsEmpty ? string.Empty : ColorTranslator.ToHtml(value));
    }

    public virtual void SaveSetting(string valueName, Font font)
    {
      // Writes the name, the size in points and the style joined by commas, the order the
      // protected GetFont reads; a null font writes an empty string.
      this.SaveSetting(valueName, font != null ? font.Name.ToCsvString() + ',' + font.SizeInPoints.ToString(CultureInfo.InvariantCulture) + ',' + font.Style.GetName().ToCsvString() : string.Empty);
    }

    public virtual void SaveSetting(string valueName, IEnumerable<string> value)
    {
      // Items are joined with "\n"; a null list reaches the object overload as null.
      this.SaveSetting(valueName, value != null ? (object)string.Join("\n", value) : null);
    }

    public void SaveSetting<T>(string valueName, T value)
    {
      // Color and Font are tested before IFormattable so they keep their own formats. IFormattable
      // values use a null format and the invariant culture, so 1.5 becomes "1.5".
      if (value is Color)
      {
        this.SaveSetting(valueName, (Color)(object)value);
      }
      else if (value is Font)
      {
        this.SaveSetting(valueName, (Font)(object)value);
      }
      else if (value is IFormattable)
      {
        this.SaveSetting(valueName, ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
      }
      else
      {
        // The cast to object selects the store's object overload; without it the call would bind
        // to this generic method again.
        this.SaveSetting(valueName, (object)value);
      }
    }

    protected virtual void Dispose(bool disposing)
    {
      // The base version only records the flag.
      _isDisposed = true;
    }

    /// <summary>
    /// Builds a font from "name,size,style" parts; anything unreadable gives defaultFont.
    /// </summary>
    protected Font GetFont(string[] parts, Font defaultFont)
    {
      Font result;

      result = defaultFont;

      // Needs at least a name and a size, and the size must parse with the invariant culture and
      // be above zero; otherwise the default is returned.
      if (parts != null && parts.Length >= 2 && !string.IsNullOrEmpty(parts[0]) && float.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float size) && size > 0)
      {
        FontStyle style;

        // A missing or unknown style falls back to Regular; parsing ignores case.
        if (parts.Length < 3 || !Enum.TryParse(parts[2], true, out style))
        {
          style = FontStyle.Regular;
        }

        try
        {
          // Example: the parts "Consolas", "10" and "Bold" give Consolas 10 pt bold, while
          // "Arial", "0" gives the default.
          result = new Font(parts[0], size, style);
        }
        catch (ArgumentException)
        {
          // An ArgumentException from the Font constructor also gives the default.
          result = defaultFont;
        }
      }

      return result;
    }

    protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      this.PropertyChanged?.Invoke(this, e);
    }

    #endregion
  }
}
