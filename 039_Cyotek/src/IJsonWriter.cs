using System;
using System.Reflection;

namespace Cyotek
{
  /// <summary>
  /// JSON writer
  /// </summary>
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  internal interface IJsonWriter
  {
    #region  Interfaces

    /// <summary>
    /// Writes all elements of an array.
    /// </summary>
    /// <param name="callback">The callback.</param>
    void WriteArray(Action callback);

    /// <summary>
    /// Writes the array.
    /// </summary>
    /// <param name="callback">The callback.</param>
    /// <param name="options">The options.</param>
    void WriteArray(Action callback, JsonOptions options);

    /// <summary>
    /// Writes all fields of a dictionary.
    /// </summary>
    /// <param name="callback">The callback.</param>
    void WriteDictionary(Action callback);

    /// <summary>
    /// Writes an element.
    /// </summary>
    void WriteElement();

    /// <summary>
    /// Writes a key and the ':'
    /// </summary>
    /// <param name="key">The key.</param>
    /// <remarks>The key is escaped if necessary</remarks>
    void WriteKey(string key);

    /// <summary>
    /// Writes a key and the ':' without escaping the string.
    /// </summary>
    /// <param name="key">The key.</param>
    void WriteKeyNoEscaping(string key);

    /// <summary>
    /// Writes raw JSON.
    /// </summary>
    /// <param name="str">The string.</param>
    void WriteRaw(string str);

    /// <summary>
    /// Writes a string, adding quotes and escaping as needed.
    /// Also checks for unsafe JavaScript characters.
    /// </summary>
    /// <param name="str">The string.</param>
    void WriteStringLiteral(string str);

    /// <summary>
    /// Writes any value using the object's serializer.
    /// </summary>
    /// <param name="value">The value.</param>
    void WriteValue(object value);

    #endregion
  }
}
