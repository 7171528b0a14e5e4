/*
 * Adapts IniSettingsKey, built from a file name, to ISettingsKey through explicit interface
 * members that each forward to an inherited member. Typed reads and writes go to the base member
 * with the same name and type. The defaulted Byte, Int16 and Int64 reads and the untyped read go
 * to the inherited GetValue, with the default passed through.
 */
namespace Cyotek.ApplicationServices
{
  [SettingsStore("ini", ".ini")]
  public class IniSettingsStore : IniSettingsKey, ISettingsKey
  {
    #region  Constructors

    public IniSettingsStore(string fileName)
      : base(fileName)
    {
    }

    #endregion

    #region  Methods

    /// <summary>
    /// Empties the store by delegating to the inherited ClearAll.
    /// </summary>
    public void Reset()
    {
      this.ClearAll();
    }

    #region  ISettingsKey Members

    /// <summary>
    /// Explicit members are reached only through an ISettingsKey reference, so each this. call here
    /// binds to the inherited public member and does not recurse. The cast throws
    /// InvalidCastException if the returned key does not implement IApplicationSettings.
    /// </summary>
    IApplicationSettings ISettingsKey.GetSubKey(string name)
    {
      return (IApplicationSettings)this.GetSubKey(name);
    }

    bool ISettingsKey.GetBoolean(string name)
    {
      return this.GetBoolean(name);
    }

    bool ISettingsKey.GetBoolean(string name, bool defaultValue)
    {
      return this.GetBoolean(name, defaultValue);
    }

    byte ISettingsKey.GetByte(string name)
    {
      return this.GetByte(name);
    }

    /// <summary>
    /// Goes through the inherited GetValue with the default rather than a typed GetByte overload;
    /// the defaulted Int16 and Int64 reads below take the same route.
    /// </summary>
    byte ISettingsKey.GetByte(string name, byte defaultValue)
    {
      return this.GetValue(name, defaultValue);
    }

    global::System.Drawing.Color ISettingsKey.GetColor(string name)
    {
      return this.GetColor(name);
    }

    double ISettingsKey.GetDouble(string name)
    {
      return this.GetDouble(name);
    }

    float ISettingsKey.GetFloat(string name)
    {
      return this.GetFloat(name);
    }

    global::System.Drawing.Font ISettingsKey.GetFont(string name)
    {
      return this.GetFont(name);
    }

    short ISettingsKey.GetInt16(string name)
    {
      return this.GetInt16(name);
    }

    short ISettingsKey.GetInt16(string name, short defaultValue)
    {
      return this.GetValue(name, defaultValue);
    }

    int ISettingsKey.GetInt32(string name)
    {
      return this.GetInt32(name);
    }

    long ISettingsKey.GetInt64(string name)
    {
      return this.GetInt64(name);
    }

    long ISettingsKey.GetInt64(string name, long defaultValue)
    {
      return this.GetValue(name, defaultValue);
    }

    string ISettingsKey.GetString(string name)
    {
      return this.GetString(name);
    }

    string[] ISettingsKey.GetStringArray(string name)
    {
      return this.GetStringArray(name);
    }

    object ISettingsKey.GetValue(string name)
    {
      return this.GetValue(name, null);
    }

    /// <summary>
    /// Overload resolution picks the inherited SaveSetting whose parameter type matches value, so
    /// each overload here must keep its exact type to reach the matching base writer.
    /// </summary>
    void ISettingsKey.SaveSetting(string name, float value)
    {
      this.SaveSetting(name, value);
    }

    void ISettingsKey.SaveSetting(string name, short value)
    {
      this.SaveSetting(name, value);
    }

    void ISettingsKey.SaveSetting(string name, byte value)
    {
      this.SaveSetting(name, value);
    }

    void ISettingsKey.SaveSetting(string name, double value)
    {
      this.SaveSetting(name, value);
    }

    void ISettingsKey.SaveSetting(string name, long value)
    {
      this.SaveSetting(name, value);
    }

    void ISettingsKey.SaveSetting(string name, int value)
    {
      this.SaveSetting(name, value);
    }

    void ISettingsKey.SaveSetting(string name, bool value)
    {
      this.SaveSetting(name, value);
    }

    /// <inheritdoc />
    void ISettingsKey.SaveSetting(string name, global::System.Drawing.Color value)
    {
      this.SaveSetting(name, value);
    }

    #endregion

    #endregion
  }
}
