/*
 * Reader over JSON text that exposes the current token, its LiteralKind and string value, and
 * steps forward with Read and NextToken. Other members build values: Parse for a given or generic
 * type, and ParseInto for an existing object. ParseArray takes a parameterless callback, and
 * ParseDictionary takes one that receives each key as a string.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;


namespace Cyotek
{
  [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1649:File name must match first type name", Justification = "Existing Code")]
  [Obfuscation(ApplyToMembers = true, Exclude = true)]
  internal interface IJsonReader
  {
    #region  Properties

    Token CurrentToken
    {
      get;
    }

    LiteralKind LiteralKind
    {
      get;
    }

    Token TokenType
    {
      get;
    }

    string Value
    {
      get;
    }
    #endregion

    #region  Methods

    LiteralKind GetLiteralKind();

    string GetLiteralString();

    object Parse(Type type);

    T Parse<T>();

    void ParseArray(Action callback);

    void ParseDictionary(Action<string> callback);

    void ParseInto(object into);

    object ReadLiteral(Func<object, object> converter);

    bool Read();

    void NextToken();
    #endregion
  }
}
