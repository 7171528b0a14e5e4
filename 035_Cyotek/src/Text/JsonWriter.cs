/*
 * Serialises .NET values to JSON text on a TextWriter, with optional indenting. WriteValue chooses
 * a form for each value: a registered formatter first, then built-in handling for strings,
 * numbers, enums, dates, dictionaries and sequences, and otherwise the object's members written as
 * a dictionary. Dictionaries and arrays go through WriteBlock, which raises the indent depth and
 * saves and restores the comma state around a callback, so blocks can nest. Each key or array
 * element starts with WriteElement, which adds the separating comma and the line break.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace Cyotek.Text
{
  /// <summary>
  /// Writes values as JSON. Registered formatters come first; other objects are written as a
  /// dictionary of their public members.
  /// </summary>
  public class JsonWriter : IJsonWriter
  {
    #region Fields

    private readonly JsonOptions _options;

    private readonly TextWriter _writer;

    /// <summary>
    /// Number of open blocks; WriteNewLine indents by two spaces per level.
    /// </summary>
    private int _depth;

    /// <summary>
    /// True once an entry has been written in the current block, so the next entry is preceded by a
    /// comma; WriteBlock keeps a separate value for each nesting level.
    /// </summary>
    private bool _needComma;

    /// <summary>
    /// Whether line breaks and indents are written; WriteArray can change it for the length of one
    /// array.
    /// </summary>
    private bool _whitespace;

    #endregion

    #region Constructors

    public JsonWriter(TextWriter writer, JsonOptions options)
    {
      this._writer = writer;
      this._options = options;
      // DontWriteWhitespace wins when both flags are set.
      this._whitespace = (options & JsonOptions.WriteWhitespace) != 0 && (options & JsonOptions.DontWriteWhitespace) == 0;
    }

    #endregion

    #region Methods

    public void WriteArray(Action callback)
    {
      this.WriteArray(callback, JsonOptions.None);
    }

    public void WriteArray(Action callback, JsonOptions options)
    {
      bool whitespace;

      // The previous setting is put back after the block, so an option given here affects only
      // this array and whatever is nested inside it.
      whitespace = this._whitespace;

      if ((options & JsonOptions.DontWriteWhitespace) != 0)
      {
        this._whitespace = false;
      }
      else if ((options & JsonOptions.WriteWhitespace) != 0)
      {
        this._whitespace = true;
      }

      this.WriteBlock('[', ']', callback);

      this._whitespace = whitespace;
    }

    public void WriteDictionary(Action callback)
    {
      this.WriteBlock('{', '}', callback);
    }

    /// <summary>
    /// Must run before each entry of a block: WriteKey calls it for dictionary entries, and array
    /// callbacks call it themselves before each item.
    /// </summary>
    public void WriteElement()
    {
      if (this._needComma)
      {
        this._writer.Write(',');
      }

      this.WriteNewLine();
      this._needComma = true;
    }

    public void WriteKey(string key)
    {
      this.WriteElement();
      this.WriteStringLiteral(key);
      this._writer.Write(this._whitespace ? ": " : ":");
    }

    /// <summary>
    /// The key is written exactly as given, so it must be text that needs no escaping.
    /// </summary>
    public void WriteKeyNoEscaping(string key)
    {
      this.WriteElement();
      this._writer.Write('"');
      this._writer.Write(key);
      this._writer.Write(this._whitespace ? "\": " : "\":");
    }

    public void WriteRaw(string str)
    {
      this._writer.Write(str);
    }

    public void WriteStringLiteral(string str)
    {
      if (str == null)
      {
        this._writer.Write("null");
      }
      else
      {
        this._writer.Write('"');

        foreach (char c in str)
        {
          switch (c)
          {
            case '"':
              this._writer.Write("\\\"");
              break;

            case '\\':
              this._writer.Write("\\\\");
              break;

            case '\n':
              this._writer.Write("\\n");
              break;

            case '\r':
              this._writer.Write("\\r");
              break;

            case '\t':
              this._writer.Write("\\t");
              break;

            default:
              if (c < ' ')
              {
                this._writer.Write("\\u" + ((int)c).ToString("x4"));
              }
              else
              {
                this._writer.Write(c);
              }
              break;
          }
        }

        this._writer.Write('"');
      }
    }

    public void WriteValue(object value)
    {
      Action<IJsonWriter, object> formatter;

      // The formatter lookup comes before every built-in case, so a formatter registered for the
      // value's type replaces even the handling of strings or numbers.
      formatter = value != null ? Json.GetFormatter(value.GetType()) : null;

      if (value == null)
      {
        this._writer.Write("null");
      }
      else if (formatter != null)
      {
        formatter(this, value);
      }
      else if (value is string || value is char || value is Guid || value is Uri || value is Version)
      {
        this.WriteStringLiteral(value.ToString());
      }
      else if (value is bool)
      {
        this._writer.Write((bool)value ? "true" : "false");
      }
      else if (value is Enum)
      {
        if ((this._options & JsonOptions.WriteEnumStrings) != 0)
        {
          this.WriteStringLiteral(value.ToString());
        }
        else
        {
          // Without WriteEnumStrings, the enum is converted to its underlying integer type and
          // passed through WriteValue again, reaching the primitive branch; a member with value 2
          // is written as 2.
          this.WriteValue(Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()), CultureInfo.InvariantCulture));
        }
      }
      else if (value is DateTime)
      {
        this.WriteStringLiteral(((DateTime)value).ToString("o", CultureInfo.InvariantCulture));
      }
      else if (value is float || value is double)
      {
        // The "R" format gives text that parses back to the same float or double.
        this._writer.Write(((IFormattable)value).ToString("R", CultureInfo.InvariantCulture));
      }
      else if (value.GetType().IsPrimitive || value is decimal)
      {
        this._writer.Write(Convert.ToString(value, CultureInfo.InvariantCulture));
      }
      else if (value is IDictionary dictionary)
      {
        this.WriteDictionary(() =>
        {
          foreach (DictionaryEntry entry in dictionary)
          {
            this.WriteKey(Convert.ToString(entry.Key, CultureInfo.InvariantCulture));
            this.WriteValue(entry.Value);
          }
        });
      }
      else if (value is IDictionary<string, object> expando)
      {
        this.WriteDictionary(() =>
        {
          foreach (KeyValuePair<string, object> entry in expando)
          {
            this.WriteKey(entry.Key);
            this.WriteValue(entry.Value);
          }
        });
      }
      else if (value is IEnumerable items)
      {
        this.WriteArray(() =>
        {
          foreach (object item in items)
          {
            this.WriteElement();
            this.WriteValue(item);
          }
        });
      }
      else
      {
        this.WriteObject(value);
      }
    }

    /// <summary>
    /// A closing line break is written only when the block had entries, so an empty block comes out
    /// as [] or {}. With indenting, {"a":1} at depth 0 is written as: '{', depth 1, WriteKey breaks
    /// the line and indents two spaces, writes "a": 1, then depth goes back to 0 and a line break
    /// comes before '}'.
    /// </summary>
    private void WriteBlock(char open, char close, Action callback)
    {
      bool needComma;

      needComma = this._needComma;

      this._writer.Write(open);
      this._depth++;
      this._needComma = false;

      callback();

      this._depth--;
      if (this._needComma)
      {
        this.WriteNewLine();
      }
      this._writer.Write(close);

      // Restores the outer block's comma state; the caller's WriteElement had already set it to
      // true before this value.
      this._needComma = needComma;
    }

    private void WriteNewLine()
    {
      if (this._whitespace)
      {
        this._writer.WriteLine();
        this._writer.Write(new string(' ', this._depth * 2));
      }
    }

    private void WriteObject(object value)
    {
      // OnJsonWriting runs inside the braces before the members, and OnJsonWritten after them, so
      // anything they write through this writer becomes part of the same object and shares its
      // comma state.
      this.WriteDictionary(() =>
      {
        (value as IJsonWriting)?.OnJsonWriting(this);

        foreach (KeyValuePair<string, MemberInfo> member in Json.GetMembers(value.GetType()))
        {
          this.WriteKey(member.Key);
          this.WriteValue(Json.GetMemberValue(member.Value, value));
        }

        (value as IJsonWritten)?.OnJsonWritten(this);
      });
    }

    #endregion
  }
}
