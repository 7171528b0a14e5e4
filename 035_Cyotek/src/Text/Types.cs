using System;

namespace Cyotek.Text
{
  /// <summary>
  /// Called for each key read. The boolean result reports whether the implementer handled the
  /// field.
  /// </summary>
  public interface IJsonLoadField
  {
    bool OnJsonField(IJsonReader r, string key);
  }

  /// <summary>
  /// Called after an object has been populated by the reader.
  /// </summary>
  public interface IJsonLoaded
  {
    void OnJsonLoaded(IJsonReader r);
  }

  /// <summary>
  /// Called before any fields are read into the object.
  /// </summary>
  public interface IJsonLoading
  {
    void OnJsonLoading(IJsonReader r);
  }

  /// <summary>
  /// Token-level reader. CurrentToken and TokenType both report a JsonToken. LiteralKind and
  /// GetLiteralKind describe how the current literal may be interpreted. GetLiteralString is
  /// documented to throw for literals that are not strings.
  /// </summary>
  public interface IJsonReader
  {
    /// <summary>
    /// Parse the specified type
    /// </summary>
    object Parse(Type type);

    /// <summary>
    /// Parse the specified type
    /// </summary>
    T Parse<T>();

    /// <summary>
    /// Parse the specified type
    /// </summary>
    void ParseInto(object into);

    /// <summary>
    /// Get the token type
    /// </summary>
    JsonToken CurrentToken { get; }

    /// <summary>
    /// Read a literal
    /// </summary>
    /// <param name="converter"></param>
    /// <returns></returns>
    object ReadLiteral(Func<object, object> converter);

    /// <summary>
    /// Parse a dictionary
    /// </summary>
    void ParseDictionary(Action<string> callback);

    /// <summary>
    /// Parse an array
    /// </summary>
    void ParseArray(Action callback);

    /// <summary>
    /// Literal can be interpreted as various types.
    /// </summary>
    JsonLiteralKind GetLiteralKind();

    /// <summary>
    /// Get a string literal, throwing for non string literals
    /// </summary>
    string GetLiteralString();

    /// <summary>
    /// Get the token value
    /// </summary>
    string Value { get; }

    /// <summary>
    /// Get the next token
    /// </summary>
    void NextToken();

    /// <summary>
    /// Read the next char
    /// </summary>
    bool Read();

    /// <summary>
    /// Get the token type
    /// </summary>
    JsonToken TokenType { get; }

    /// <summary>
    /// Get the literal kind
    /// </summary>
    JsonLiteralKind LiteralKind { get; }
  }

  /// <summary>
  /// Writer used by serialised types. WriteElement emits the separating comma only when it is
  /// needed. WriteKeyNoEscaping quotes the key without escaping it, so the key must not contain
  /// characters that need escaping. WriteRaw emits text unchanged.
  /// </summary>
  public interface IJsonWriter
  {
    /// <summary>
    /// Write a string
    /// 
    /// A quoted string with inner escaping
    /// </summary>
    void WriteStringLiteral(string str);

    /// <summary>
    /// Write raw text
    /// 
    /// Don't use this if you don't know what you are doing
    /// </summary>
    void WriteRaw(string str);

    /// <summary>
    /// Write an array
    /// </summary>
    /// <param name="callback">A callback that writes the array content</param>
    void WriteArray(Action callback);

    /// <summary>
    /// Write an array
    /// </summary>
    /// <param name="callback">A callback that writes the array content</param>
    /// <param name="options">Whitespace overrides</param>
    void WriteArray(Action callback, JsonOptions options);
    /// <summary>
    /// Write a dictionary
    /// </summary>
    /// <param name="callback">A callback that writes the dictionary content</param>
    void WriteDictionary(Action callback);

    /// <summary>
    /// Write a value
    /// </summary>
    void WriteValue(object value);

    /// <summary>
    /// Write a , if required
    /// </summary>
    void WriteElement();

    /// <summary>
    /// Write a key in a dictionary with quoted key and escaped content
    /// </summary>
    void WriteKey(string key);

    /// <summary>
    /// Write a key in a dictionary with quoted key but not escaping the key
    /// </summary>
    void WriteKeyNoEscaping(string key);
  }

  /// <summary>
  /// Called before an object's content is written.
  /// </summary>
  public interface IJsonWriting
  {
    /// <summary>
    /// Receives the writer so extra content can be emitted first.
    /// </summary>
    void OnJsonWriting(IJsonWriter w);
  }

  /// <summary>
  /// Called after an object's content has been written.
  /// </summary>
  public interface IJsonWritten
  {
    /// <summary>
    /// Receives the writer so trailing content can be emitted.
    /// </summary>
    void OnJsonWritten(IJsonWriter w);
  }

  /// <summary>
  /// Provides information about the kind of a literal
  /// </summary>
  public enum JsonLiteralKind
  {
    /// <summary>
    /// No kind
    /// </summary>
    None,
    /// <summary>
    /// The literal directly represents a string
    /// </summary>
    String,

    /// <summary>
    /// The null literal
    /// </summary>
    Null,

    /// <summary>
    /// The true literal
    /// </summary>
    True,

    /// <summary>
    /// The false literal
    /// </summary>
    False,

    /// <summary>
    /// The literal represents a signed integer
    /// </summary>
    SignedInteger,

    /// <summary>
    /// The literal represents a unsigned integer
    /// </summary>
    UnsignedInteger,

    /// <summary>
    /// The literal represents a floating point
    /// </summary>
    FloatingPoint,
  }
}
