/*
 * A store of named typed values and subkeys. It offers getters for booleans, numbers, strings,
 * string arrays, colors, fonts and enums, SaveSetting overloads for most of those types, and calls
 * to list names, delete entries and reset. Nearly every getter comes in a pair, with and without a
 * caller-supplied default.
 */
using System.Drawing;

namespace Cyotek.ApplicationServices
{
  public interface ISettingsKey
  {
    #region  Methods

    void DeleteSubKey(string valueName);

    void DeleteValue(string valueName);

    bool GetBoolean(string valueName);

    bool GetBoolean(string valueName, bool defaultValue);

    byte GetByte(string valueName);

    byte GetByte(string valueName, byte defaultValue);

    Color GetColor(string valueName);

    Color GetColor(string valueName, Color defaultValue);

    double GetDouble(string valueName);

    double GetDouble(string valueName, double defaultValue);

    /// <summary>
    /// GetEnum exists only in the defaulted form. T is constrained only to struct, so any value
    /// type satisfies the constraint, not just enums.
    /// </summary>
    T GetEnum<T>(string valueName, T defaultValue) where T : struct;

    float GetFloat(string valueName);

    float GetFloat(string valueName, float defaultValue);

    Font GetFont(string valueName);

    Font GetFont(string valueName, Font defaultValue);

    short GetInt16(string valueName);

    short GetInt16(string valueName, short defaultValue);

    int GetInt32(string valueName);

    int GetInt32(string valueName, int defaultValue);

    long GetInt64(string valueName);

    long GetInt64(string valueName, long defaultValue);

    string GetString(string valueName, string defaultValue);

    string GetString(string valueName);

    string[] GetStringArray(string valueName);

    string[] GetStringArray(string valueName, string[] defaultValue);

    /// <summary>
    /// GetSubKey returns IApplicationSettings, which itself extends ISettingsKey, so a subkey
    /// offers this same interface along with the settings properties.
    /// </summary>
    IApplicationSettings GetSubKey(string valueName);

    string[] GetSubKeyNames();

    /// <summary>
    /// The object-based GetValue overloads cover values that have no typed getter.
    /// </summary>
    object GetValue(string valueName, object defaultValue);

    object GetValue(string valueName);

    string[] GetValueNames();

    /// <summary>
    /// Reset takes no name, so it applies to the key as a whole rather than to a single value.
    /// </summary>
    void Reset();

    /// <summary>
    /// The object overload catches values that have no typed overload. Overload resolution picks
    /// the most specific match, so an int goes to the int form. For example, an enum value or a
    /// DateTime has no implicit conversion to any typed overload and lands here. No SaveSetting
    /// overload takes a string array.
    /// </summary>
    void SaveSetting(string valueName, object value);

    void SaveSetting(string valueName, string value);

    void SaveSetting(string valueName, float value);

    void SaveSetting(string valueName, short value);

    void SaveSetting(string valueName, byte value);

    void SaveSetting(string valueName, double value);

    void SaveSetting(string valueName, long value);

    void SaveSetting(string valueName, int value);

    void SaveSetting(string valueName, bool value);

    void SaveSetting(string valueName, Color value);

    void SaveSetting(string valueName, Font value);
    #endregion
  }
}
