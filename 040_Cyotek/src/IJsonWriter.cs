/*
 * Writer that emits JSON. WriteArray and WriteDictionary take a callback that writes their
 * contents, and arrays also have an overload taking JsonOptions. Keys, string literals, raw text
 * and values are written one call at a time.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;


namespace Cyotek
{
  [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1649:File name must match first type name", Justification = "Existing Code")]
  [Obfuscation(ApplyToMembers = true, Exclude = true)]
  internal interface IJsonWriter
  {
    #region  Methods

    void WriteArray(Action callback);

    void WriteArray(Action callback, JsonOptions options);

    void WriteDictionary(Action callback);

    void WriteElement();

    void WriteKey(string key);

    void WriteKeyNoEscaping(string key);

    void WriteRaw(string str);

    void WriteStringLiteral(string str);

    void WriteValue(object value);
    #endregion
  }
}
