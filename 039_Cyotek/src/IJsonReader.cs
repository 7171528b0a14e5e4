using System;
using System.Reflection;

namespace Cyotek
{
  /// <summary>
  /// JSON reader
  /// </summary>
  [Obfuscation(Exclude = true, ApplyToMembers = true)]
  internal interface IJsonReader
  {
    #region  Interfaces

    /// <summary>
    /// Gets the current token.
    /// </summary>
    Token CurrentToken { get; }

    /// <summary>
    /// Gets the kind of the literal.
    /// </summary>
    /// <remarks>Call this before ReadLiteral</remarks>
    LiteralKind LiteralKind { get; }

    /// <summary>
    /// Gets the token type.
    /// </summary>
    Token TokenType { get; }

    /// <summary>
    /// Gets the value.
    /// </summary>
    string Value { get; }

    /// <summary>
    /// Gets the kind of the literal.
    /// </summary>
    /// <returns>One of the values of LiteralKind</returns>
    /// <remarks>Call this before ReadLiteral</remarks>
    LiteralKind GetLiteralKind();

    /// <summary>
    /// Gets the string value of a literal or identifier.
    /// </summary>
    /// <returns>The literal string</returns>
    string GetLiteralString();

    /// <summary>
    /// Parses JSON into a newly created object of the given type.
    /// </summary>
    /// <param name="type">The type.</param>
    /// <returns>The object</returns>
    object Parse(Type type);

    /// <summary>
    /// Parses JSON into a newly created object.
    /// </summary>
    /// <typeparam name="T">The type</typeparam>
    /// <returns>The object</returns>
    T Parse<T>();

    /// <summary>
    /// Parses JSON into an existing object.
    /// </summary>
    /// <param name="into">The object to parse into.</param>
    void ParseInto(object into);

    /// <summary>
    /// Reads the next token.
    /// </summary>
    void NextToken();

    /// <summary>
    /// Reads the next character.
    /// </summary>
    /// <returns>True if successful</returns>
    /// <remarks>This function is for internal use only</remarks>
    bool Read();

    /// <summary>
    /// Read a literal.
    /// </summary>
    /// <param name="converter">The converter.</param>
    /// <returns>
    /// Null if the next token isn’t a JSON literal value - string, number, true, false or null.
    /// </returns>
    /// <remarks>
    /// Call GetLiteralKind first to determine the kind of literal. If the caller supplied a
    /// converter it is called before this function returns.
    /// </remarks>
    object ReadLiteral(Func<object, object> converter);

    /// <summary>
    /// Parses a JSON dictionary.
    /// </summary>
    void ParseDictionary(Action<string> callback);

    /// <summary>
    /// Parses a JSON array.
    /// </summary>
    void ParseArray(Action callback);

    #endregion
  }
}
