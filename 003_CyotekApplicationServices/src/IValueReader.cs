/*
 * Reads named boolean, integer or string values, each with an overload that takes a fallback
 * default.
 */
namespace Cyotek.ApplicationServices
{
  public interface IValueReader
  {
    #region Methods

    bool GetBoolean(string name);

    bool GetBoolean(string name, bool defaultValue);

    int GetInt32(string name);

    int GetInt32(string name, int defaultValue);

    string GetString(string name);

    string GetString(string name, string defaultValue);

    #endregion Methods
  }
}
