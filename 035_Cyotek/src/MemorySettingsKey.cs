/*
 * Keeps settings in memory only. Values and sub keys live in two dictionaries keyed by name, and
 * nothing is ever persisted, since Save does nothing.
 */
using System.Collections.Generic;
using System.Linq;

namespace Cyotek
{
  public class MemorySettingsKey : SettingsKey
  {
    #region Fields

    private readonly IDictionary<string, SettingsKey> _subKeys;

    private readonly IDictionary<string, object> _values;
    private readonly object _lock = new object();

    private string _name;

    #endregion Fields

    #region Constructors

    public MemorySettingsKey()
    {
      this._values = new Dictionary<string, object>();
      this._subKeys = new Dictionary<string, SettingsKey>();
    }

    #endregion Constructors

    #region Properties

    public override string Name
    {
      get { return this._name; }
      set { this._name = value; }
    }

    public override int SubKeyCount
    {
      get
      {
        return this._subKeys.Count;
      }
    }

    public override int ValueCount
    {
      get
      {
        return this._values.Count;
      }
    }

    #endregion Properties

    #region Public Methods

    /// <summary>
    /// Removing a name that is not present does nothing, because Dictionary.Remove just returns
    /// false.
    /// </summary>
    public override void DeleteSubKey(string valueName)
    {
      this._subKeys.Remove(valueName);
    }

    public override void DeleteValue(string valueName)
    {
      this._values.Remove(valueName);
    }

    public override SettingsKey GetSubKey(string valueName)
    {
      SettingsKey key;

      // A missing sub key is created, given the requested name and stored, so later calls return
      // the same instance.
      if (!this._subKeys.TryGetValue(valueName, out key))
      {
        lock (this._lock)
        {
          key = new MemorySettingsKey { Name = valueName };

          this._subKeys.Add(valueName, key);
        }
      }

      return key;
    }

    public override string[] GetSubKeyNames()
    {
      return this._subKeys.Keys.ToArray();
    }

    public override object GetValue(string valueName, object defaultValue)
    {
      object value;

      if (!this._values.TryGetValue(valueName, out value))
      {
        value = defaultValue;
      }

      return value;
    }

    public override string[] GetValueNames()
    {
      return this._values.Keys.ToArray();
    }

    /// <summary>
    /// Values exist only in the dictionaries, so there is nothing to write.
    /// </summary>
    public override void Save()
    {
    }

    public override void SaveSetting(string valueName, string value)
    {
      this.SaveSetting(valueName, (object)value);
    }

    public override void SaveSetting(string valueName, object value)
    {
      // The value is stored only when the name is new or the value differs by Equals; unlike the
      // INI key, no change notification is raised.
      if (!this._values.ContainsKey(valueName) || !Equals(this._values[valueName], value))
      {
        lock (this._lock)
        {
          this._values[valueName] = value;
        }
      }
    }

    #endregion Public Methods
  }
}
