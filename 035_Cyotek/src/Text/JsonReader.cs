/*
 * Turns text into tokens and offers two ways to consume them. One is the recursive Parse, which
 * builds an object for a requested Type. The other is the pull-style Read, which reports one token
 * per call. _char holds one character of lookahead, and _token, _value and _literalKind describe
 * the current token. The constructor reads both the first character and the first token, so
 * CurrentToken is valid at once. Every NextToken increments _tokenCount, and ParseArray and
 * ParseDictionary compare it around their callbacks to skip any value a callback left unread. Read
 * alone uses the container stack and the key flags to tell keys from values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace Cyotek.Text
{
  /// <summary>
  /// Reads JSON tokens and builds objects from them. Unless StrictParser is set it also accepts
  /// comments, single quoted strings, unquoted keys and trailing commas.
  /// </summary>
  public class JsonReader : IJsonReader
  {
    #region Fields

    /// <summary>
    /// Order matches the string "{}[]:,", so a character's index in that string selects its token.
    /// </summary>
    private static readonly JsonToken[] _symbols = { JsonToken.OpenBrace, JsonToken.CloseBrace, JsonToken.OpenSquare, JsonToken.CloseSquare, JsonToken.Colon, JsonToken.Comma };

    private readonly StringBuilder _buffer;

    /// <summary>
    /// Used only by Read: true marks an object and false an array.
    /// </summary>
    private readonly Stack<bool> _containers;

    private readonly JsonOptions _options;

    private readonly TextReader _reader;

    /// <summary>
    /// The next unread character as returned by TextReader.Read, so -1 means end of input.
    /// </summary>
    private int _char;

    /// <summary>
    /// Set by Read once the root value is complete. From then on Read returns false.
    /// </summary>
    private bool _done;

    /// <summary>
    /// Read sets this when the next scalar inside an object is a key rather than a value.
    /// </summary>
    private bool _expectKey;

    /// <summary>
    /// Makes TokenType report PropertyName and lets GetLiteralString accept an unquoted key.
    /// </summary>
    private bool _isKey;

    /// <summary>
    /// Starts at 1 and grows as Advance moves past each '\n'. It is used only in error messages.
    /// </summary>
    private int _line;

    private JsonLiteralKind _literalKind;

    private bool _started;

    private JsonToken _token;

    /// <summary>
    /// Only ever increases. An unchanged count after a callback means the callback consumed
    /// nothing.
    /// </summary>
    private int _tokenCount;

    /// <summary>
    /// Text of the current token. It is reset to null before each token is read, so it stays null
    /// at EOF.
    /// </summary>
    private string _value;

    #endregion

    #region Constructors

    public JsonReader(TextReader reader, JsonOptions options)
    {
      this._reader = reader;
      this._options = options;
      this._buffer = new StringBuilder();
      this._containers = new Stack<bool>();
      this._line = 1;
      // Reading the first character and then the first token here means a malformed start of input
      // throws from the constructor.
      this._char = reader.Read();
      this.NextToken();
    }

    #endregion

    #region Properties

    public JsonToken CurrentToken
    {
      get { return this._token; }
    }

    public JsonLiteralKind LiteralKind
    {
      get { return this._literalKind; }
    }

    public JsonToken TokenType
    {
      // Same as CurrentToken except that a key found by Read is reported as PropertyName.
      get { return this._isKey ? JsonToken.PropertyName : this._token; }
    }

    public string Value
    {
      get { return this._value; }
    }

    private bool IsStrict
    {
      get { return (this._options & JsonOptions.StrictParser) != 0; }
    }

    #endregion

    #region Static Methods

    /// <summary>
    /// Reads the current literal as a number of the given type; other literals are an error.
    /// </summary>
    public static object NumericConvert(IJsonReader reader, Type type)
    {
      JsonLiteralKind kind;

      kind = reader.GetLiteralKind();

      // A quoted string such as "12" is rejected here, even though the conversion below could
      // handle its text.
      if (kind != JsonLiteralKind.SignedInteger && kind != JsonLiteralKind.UnsignedInteger && kind != JsonLiteralKind.FloatingPoint)
      {
        throw new InvalidDataException("Expected a number but found '" + reader.Value + "'.");
      }

      // The converter ignores the boxed value and converts the raw text. For example, "3.5" read
      // into int makes Convert.ChangeType throw FormatException.
      return reader.ReadLiteral(v => Convert.ChangeType(reader.Value, type, CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Reads the current literal as the given type: strings, booleans, numbers, DateTime, or a
    /// type built from its text such as Guid, Uri or Version.
    /// </summary>
    public static object SimpleConvert(IJsonReader reader, Type type)
    {
      return reader.ReadLiteral(v =>
      {
        object result;

        // v is null for a null literal. A value already of the requested type, such as a string
        // read into string or a long read into long, is returned unchanged.
        if (v == null || type.IsInstanceOfType(v))
        {
          result = v;
        }
        else if (type == typeof(DateTime))
        {
          // RoundtripKind keeps the kind the text states, for example UTC for a trailing "Z".
          result = DateTime.Parse(reader.Value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
        }
        else if (!typeof(IConvertible).IsAssignableFrom(type))
        {
          // A type that is not IConvertible is built by calling its constructor with the text as
          // the single argument, as Guid, Uri and Version allow.
          result = Activator.CreateInstance(type, reader.Value);
        }
        else
        {
          // For example, the literal 7 is boxed as ulong, which is not int, so for int it is
          // converted again from the text "7".
          result = Convert.ChangeType(reader.Value, type, CultureInfo.InvariantCulture);
        }

        return result;
      });
    }

    #endregion

    #region Methods

    public JsonLiteralKind GetLiteralKind()
    {
      return this._literalKind;
    }

    public string GetLiteralString()
    {
      // Strings and, after Read, keys are accepted. Any other token throws.
      if (!this._isKey && this._literalKind != JsonLiteralKind.String)
      {
        throw this.Unexpected();
      }

      return this._value;
    }

    public void NextToken()
    {
      this.SkipWhitespace();

      // Counted even at EOF, so every call changes the count that ParseArray and ParseDictionary
      // check.
      this._tokenCount++;
      this._literalKind = JsonLiteralKind.None;
      this._value = null;

      switch (this._char)
      {
        case -1:
          this._token = JsonToken.EOF;
          break;

        case '"':
        case '\'':
          this.ReadString();
          break;

        default:
          // Each of the six symbol characters becomes a one-character token whose value is the
          // character itself.
          if ("{}[]:,".IndexOf((char)this._char) != -1)
          {
            this._token = _symbols["{}[]:,".IndexOf((char)this._char)];
            this._value = ((char)this._char).ToString();
            this.Advance();
          }
          else if (this._char == '-' || char.IsDigit((char)this._char))
          {
            this.ReadNumber();
          }
          else if (char.IsLetter((char)this._char) || this._char == '_' || this._char == '$')
          {
            this.ReadIdentifier();
          }
          else
          {
            throw this.Error("Unexpected character '" + (char)this._char + "'");
          }
          break;
      }
    }

    public object Parse(Type type)
    {
      object result;
      Type underlyingType;
      Func<IJsonReader, Type, object> parser;

      underlyingType = Nullable.GetUnderlyingType(type);
      // The parser is looked up for the declared type. For int? the lookup finds nothing, and the
      // recursion below then looks up int.
      parser = Json.GetParser(type);

      // A null literal yields null for reference types and for Nullable types, and the null token
      // is consumed.
      if (this._literalKind == JsonLiteralKind.Null && (!type.IsValueType || underlyingType != null))
      {
        this.NextToken();
        result = null;
      }
      else if (underlyingType != null)
      {
        result = this.Parse(underlyingType);
      }
      else if (parser != null)
      {
        // A registered parser takes precedence over every built-in case below and must itself move
        // the reader past the value it reads.
        result = parser(this, type);
      }
      else if (type.IsEnum)
      {
        // An enum accepts a name, matched ignoring case, or a number. For example, "red" or 1.
        result = this.ReadLiteral(v => v is string ? Enum.Parse(type, (string)v, true) : Enum.ToObject(type, v));
      }
      else if (this._token == JsonToken.Literal)
      {
        result = SimpleConvert(this, type);
      }
      else if (type == typeof(object))
      {
        // Objects and arrays read as object become Dictionary<string, object> and List<object>.
        // Scalars were already returned above as boxed string, bool, long, ulong or double. For
        // example, [1,-2,1.5] gives ulong 1, long -2 and double 1.5.
        result = this.Parse(this._token == JsonToken.OpenSquare ? typeof(List<object>) : typeof(Dictionary<string, object>));
      }
      else if (type.IsArray)
      {
        IList list;
        Array array;

        // An array is read as a List of its element type and then copied into an array of the
        // exact length.
        list = (IList)this.Parse(typeof(List<>).MakeGenericType(type.GetElementType()));
        array = Array.CreateInstance(type.GetElementType(), list.Count);
        list.CopyTo(array, 0);
        result = array;
      }
      else if (typeof(IDictionary).IsAssignableFrom(type))
      {
        IDictionary dictionary;
        Type valueType;

        dictionary = (IDictionary)Activator.CreateInstance(type);
        // The value type comes from the IDictionary<,> interface. A non-generic dictionary gets
        // object values. Keys are always the strings read from the JSON.
        valueType = GetItemType(type, typeof(IDictionary<,>), 1);
        this.ParseDictionary(k => dictionary[k] = this.Parse(valueType));
        result = dictionary;
      }
      else if (typeof(IList).IsAssignableFrom(type))
      {
        IList list;
        Type itemType;

        // Activator.CreateInstance(type) needs a public parameterless constructor.
        list = (IList)Activator.CreateInstance(type);
        itemType = GetItemType(type, typeof(IList<>), 0);
        this.ParseArray(() => list.Add(this.Parse(itemType)));
        result = list;
      }
      else
      {
        // Passing true for nonPublic allows a non-public parameterless constructor.
        result = Activator.CreateInstance(type, true);
        this.ParseInto(result);
      }

      return result;
    }

    public T Parse<T>()
    {
      return (T)this.Parse(typeof(T));
    }

    /// <summary>
    /// Reads "[a, b, ...]", calling back once for each element. An element the callback does not
    /// read is skipped.
    /// </summary>
    public void ParseArray(Action callback)
    {
      this.Expect(JsonToken.OpenSquare);

      while (this._token != JsonToken.CloseSquare)
      {
        int count;

        // The count is compared after the callback, so an element the callback ignored is skipped
        // and the reader stays aligned.
        count = this._tokenCount;
        callback();
        if (count == this._tokenCount)
        {
          this.SkipValue();
        }

        // Requires a comma or the closing bracket, so "[1 2]" is an error.
        this.NextElement(JsonToken.CloseSquare);
      }

      this.Expect(JsonToken.CloseSquare);
    }

    /// <summary>
    /// Reads "{key: value, ...}", calling back with each key while the reader sits on its value.
    /// A value the callback does not read is skipped.
    /// </summary>
    public void ParseDictionary(Action<string> callback)
    {
      this.Expect(JsonToken.OpenBrace);

      while (this._token != JsonToken.CloseBrace)
      {
        string key;
        int count;

        // A key must be a string literal, or, when not strict, an identifier. {name: 1} passes
        // outside strict mode, but {true: 1} is always rejected because true lexes as a literal.
        if (this._literalKind != JsonLiteralKind.String && (this._token != JsonToken.Identifier || this.IsStrict))
        {
          throw this.Unexpected();
        }

        // The key is saved before NextToken clears _value.
        key = this._value;
        this.NextToken();
        this.Expect(JsonToken.Colon);

        count = this._tokenCount;
        callback(key);
        if (count == this._tokenCount)
        {
          this.SkipValue();
        }

        this.NextElement(JsonToken.CloseBrace);
      }

      this.Expect(JsonToken.CloseBrace);
    }

    /// <summary>
    /// Fills the public members of an existing object. Keys that match no member are an error
    /// unless IgnoreMissingMembers is set; ResultToLowerCase matches them ignoring case.
    /// </summary>
    public void ParseInto(object into)
    {
      KeyValuePair<string, MemberInfo>[] members;
      IJsonLoadField loadField;
      StringComparison comparison;

      members = Json.GetMembers(into.GetType());
      loadField = into as IJsonLoadField;
      // With ResultToLowerCase, "Name" in the JSON matches a member keyed "name".
      comparison = (this._options & JsonOptions.ResultToLowerCase) != 0 ? StringComparison.OrdinalIgnoreCase : StringComparison.Ordinal;

      (into as IJsonLoading)?.OnJsonLoading(this);

      this.ParseDictionary(key =>
      {
        // OnJsonField returning true claims the key. If it then reads nothing, ParseDictionary
        // skips the value.
        if (loadField == null || !loadField.OnJsonField(this, key))
        {
          MemberInfo member;

          // Array.Find returns a default pair when nothing matches, and its null Value marks an
          // unknown key. When several keys match, the first member in order wins.
          member = Array.Find(members, m => string.Equals(m.Key, key, comparison)).Value;

          if (member != null)
          {
            Json.SetMemberValue(member, into, this.Parse(Json.GetMemberType(member)));
          }
          else if ((this._options & JsonOptions.IgnoreMissingMembers) == 0)
          {
            // With IgnoreMissingMembers the value is left unread here, and ParseDictionary skips
            // it.
            throw this.Error("Unknown member '" + key + "'");
          }
        }
      });

      (into as IJsonLoaded)?.OnJsonLoaded(this);
    }

    /// <summary>
    /// Moves to the next token other than a comma or colon, reporting keys as PropertyName.
    /// Returns false at the end of the input or of the root value.
    /// </summary>
    public bool Read()
    {
      bool result;

      // The first call does not advance because the constructor already read the first token.
      if (this._started)
      {
        this.NextToken();
      }
      else if (this._token == JsonToken.EOF && (this._options & JsonOptions.AllowEmptyOrNullValues) == 0)
      {
        throw this.Error("No JSON data");
      }

      this._started = true;
      this._isKey = false;

      // Commas and colons are never reported. Structure is tracked only through the container
      // stack, so these separators are not checked here.
      while (this._token == JsonToken.Comma || this._token == JsonToken.Colon)
      {
        this.NextToken();
      }

      if (this._done || this._token == JsonToken.EOF)
      {
        // Reaching EOF while an object or array is still open is an error.
        if (this._containers.Count != 0)
        {
          throw this.Unexpected();
        }

        this.CheckTrailing();
        result = false;
      }
      else
      {
        switch (this._token)
        {
          case JsonToken.OpenBrace:
          case JsonToken.OpenSquare:
            // _expectKey is set even for an array, but the default case also checks Peek(), so
            // arrays ignore it.
            this._containers.Push(this._token == JsonToken.OpenBrace);
            this._expectKey = true;
            break;

          case JsonToken.CloseBrace:
          case JsonToken.CloseSquare:
            if (this._containers.Count == 0)
            {
              throw this.Unexpected();
            }
            // Closing a container counts as finishing a value of its parent, or of the root when
            // the stack is now empty.
            this._containers.Pop();
            this.EndValue();
            break;

          default:
            // For example, {"a":1,"b":[2]} reads as OpenBrace, PropertyName a, Literal 1,
            // PropertyName b, OpenSquare, Literal 2, CloseSquare and CloseBrace, and then Read
            // returns false.
            if (this._containers.Count != 0 && this._containers.Peek() && this._expectKey)
            {
              this._isKey = true;
              this._expectKey = false;
            }
            else
            {
              // Inside an object, EndValue sets _expectKey again, so the next scalar is read as a
              // key.
              this.EndValue();
            }
            break;
        }

        result = true;
      }

      return result;
    }

    public object ReadLiteral(Func<object, object> converter)
    {
      object value;
      object result;

      switch (this._literalKind)
      {
        case JsonLiteralKind.String:
          value = this._value;
          break;

        case JsonLiteralKind.True:
        case JsonLiteralKind.False:
          value = this._literalKind == JsonLiteralKind.True;
          break;

        case JsonLiteralKind.SignedInteger:
          // Only text starting with '-' is SignedInteger. "-5" becomes long and "5" becomes ulong,
          // and text too large for these types throws OverflowException.
          value = long.Parse(this._value, CultureInfo.InvariantCulture);
          break;

        case JsonLiteralKind.UnsignedInteger:
          value = ulong.Parse(this._value, CultureInfo.InvariantCulture);
          break;

        case JsonLiteralKind.FloatingPoint:
          value = double.Parse(this._value, CultureInfo.InvariantCulture);
          break;

        case JsonLiteralKind.Null:
          value = null;
          break;

        default:
          throw this.Unexpected();
      }

      // The converter runs before NextToken because converters read reader.Value, which NextToken
      // clears.
      result = converter(value);
      this.NextToken();

      return result;
    }

    internal void CheckTrailing()
    {
      if (this._token != JsonToken.EOF && (this._options & (JsonOptions.ErrorOnTrailingData | JsonOptions.StrictParser)) != 0)
      {
        throw this.Error("Unexpected data after the end of the JSON");
      }
    }

    /// <summary>
    /// Defaults to object when the type implements no matching generic interface. If several match,
    /// the last one found wins.
    /// </summary>
    private static Type GetItemType(Type type, Type genericInterface, int index)
    {
      Type result;

      result = typeof(object);

      foreach (Type item in type.GetInterfaces())
      {
        if (item.IsGenericType && item.GetGenericTypeDefinition() == genericInterface)
        {
          result = item.GetGenericArguments()[index];
        }
      }

      return result;
    }

    private void Advance()
    {
      // The line is counted when the reader leaves a '\n', so errors after it report the next
      // line.
      if (this._char == '\n')
      {
        this._line++;
      }

      this._char = this._reader.Read();
    }

    private void EndValue()
    {
      if (this._containers.Count == 0)
      {
        this._done = true;
      }
      else
      {
        // Inside an object the next scalar becomes a key again; inside an array it stays a value.
        this._expectKey = this._containers.Peek();
      }
    }

    private InvalidDataException Error(string message)
    {
      return new InvalidDataException(string.Format(CultureInfo.InvariantCulture, "{0} at line {1}.", message, this._line));
    }

    private void Expect(JsonToken token)
    {
      if (this._token != token)
      {
        throw this.Unexpected();
      }

      this.NextToken();
    }

    /// <summary>
    /// After a comma the reader sits on the next element. A closing token is left for the caller's
    /// Expect to consume.
    /// </summary>
    private void NextElement(JsonToken close)
    {
      if (this._token == JsonToken.Comma)
      {
        this.NextToken();

        // "[1,]" is accepted unless StrictParser is set.
        if (this._token == close && this.IsStrict)
        {
          throw this.Unexpected();
        }
      }
      else if (this._token != close)
      {
        throw this.Unexpected();
      }
    }

    private void ReadIdentifier()
    {
      this._buffer.Length = 0;

      while (this._char != -1 && (char.IsLetterOrDigit((char)this._char) || this._char == '_' || this._char == '$'))
      {
        this._buffer.Append((char)this._char);
        this.Advance();
      }

      this._value = this._buffer.ToString();
      this._token = JsonToken.Literal;

      switch (this._value)
      {
        case "true":
          this._literalKind = JsonLiteralKind.True;
          break;

        case "false":
          this._literalKind = JsonLiteralKind.False;
          break;

        case "null":
          this._literalKind = JsonLiteralKind.Null;
          break;

        default:
          this._token = JsonToken.Identifier;
          break;
      }
    }

    private void ReadNumber()
    {
      this._buffer.Length = 0;
      // The kind starts from the sign and becomes FloatingPoint below if the text has '.', 'e' or
      // 'E'. So "10" is ulong and "1.0" is double.
      this._literalKind = this._char == '-' ? JsonLiteralKind.SignedInteger : JsonLiteralKind.UnsignedInteger;

      do
      {
        if (this._char == '.' || this._char == 'e' || this._char == 'E')
        {
          this._literalKind = JsonLiteralKind.FloatingPoint;
        }

        this._buffer.Append((char)this._char);
        this.Advance();
      } while (this._char != -1 && (char.IsDigit((char)this._char) || "+-.eE".IndexOf((char)this._char) != -1));

      this._value = this._buffer.ToString();
      this._token = JsonToken.Literal;

      // Validation only, using double's rules. The later ReadLiteral does the actual parse.
      if (!double.TryParse(this._value, NumberStyles.Float, CultureInfo.InvariantCulture, out double _))
      {
        throw this.Error("Invalid number '" + this._value + "'");
      }
    }

    private void ReadString()
    {
      int quote;

      quote = this._char;

      // Single-quoted strings are allowed only outside strict mode.
      if (quote == '\'' && this.IsStrict)
      {
        throw this.Error("Unexpected character '''");
      }

      this._buffer.Length = 0;
      this.Advance();

      // Only the opening quote character closes the string, so an apostrophe inside a
      // double-quoted string is plain text.
      while (this._char != quote)
      {
        if (this._char == -1)
        {
          throw this.Error("Unterminated string");
        }

        if (this._char == '\\')
        {
          this.Advance();

          if (this._char == 'u')
          {
            int code;

            code = 0;

            for (int i = 0; i < 4; i++)
            {
              this.Advance();

              if (!Uri.IsHexDigit((char)this._char))
              {
                throw this.Error("Invalid \\u escape");
              }

              code = code * 16 + Uri.FromHex((char)this._char);
            }

            this._buffer.Append((char)code);
          }
          else if (this._char != -1 && "bfnrt\"'\\/".IndexOf((char)this._char) != -1)
          {
            // The escape letter's index in the first string picks the character at the same index
            // in the second. For example, 'n' gives a line feed.
            this._buffer.Append("\b\f\n\r\t\"'\\/"["bfnrt\"'\\/".IndexOf((char)this._char)]);
          }
          else
          {
            throw this.Error("Invalid escape");
          }
        }
        else
        {
          this._buffer.Append((char)this._char);
        }

        // Moves past the plain character or the last character of the escape.
        this.Advance();
      }

      // Moves past the closing quote.
      this.Advance();

      this._value = this._buffer.ToString();
      this._token = JsonToken.Literal;
      this._literalKind = JsonLiteralKind.String;
    }

    private void SkipValue()
    {
      if (this._token == JsonToken.OpenBrace)
      {
        // The empty callbacks read nothing, so ParseDictionary and ParseArray skip every nested
        // value recursively.
        this.ParseDictionary(k => { });
      }
      else if (this._token == JsonToken.OpenSquare)
      {
        this.ParseArray(() => { });
      }
      else
      {
        this.ReadLiteral(v => v);
      }
    }

    private void SkipWhitespace()
    {
      while (true)
      {
        // Comments count as whitespace only when not strict. "//" runs up to the newline, which
        // the loop then skips.
        if (this._char == '/' && !this.IsStrict)
        {
          this.Advance();

          if (this._char == '/')
          {
            while (this._char != -1 && this._char != '\n')
            {
              this.Advance();
            }
          }
          else if (this._char == '*')
          {
            int previous;

            previous = 0;
            this.Advance();

            while (previous != '*' || this._char != '/')
            {
              if (this._char == -1)
              {
                throw this.Error("Unterminated comment");
              }

              previous = this._char;
              this.Advance();
            }

            this.Advance();
          }
          else
          {
            // A lone '/' is an error, and the '/' has already been consumed.
            throw this.Error("Unexpected character '/'");
          }
        }
        else if (this._char != -1 && char.IsWhiteSpace((char)this._char))
        {
          this.Advance();
        }
        else
        {
          break;
        }
      }
    }

    private InvalidDataException Unexpected()
    {
      // Names the current token's text, for example "Unexpected '}'".
      return this.Error(this._token == JsonToken.EOF ? "Unexpected end of data" : "Unexpected '" + this._value + "'");
    }

    #endregion
  }
}
