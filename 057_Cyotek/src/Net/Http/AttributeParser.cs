/*
 * Reads the attributes of one HTML-like tag into a case-insensitive name-to-value dictionary in a
 * single character-by-character pass driven by a small state machine. ParseAttributes gathers
 * characters into a shared buffer while the state says what they belong to, and hands each
 * finished pair to AddToDictionary, which stores it and resets the buffer, the pending name and
 * the state together.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Cyotek.Net.Http
{
  internal static class AttributeParser
  {
    #region Types

    /// <summary>
    /// Where the scanner is: None between attributes, Tag while reading the element name after
    /// '&lt;', Name and Value while filling the buffer, QuotedValue inside quotes.
    /// </summary>
    private enum State
    {
      None,
      Name,
      Value,
      QuotedValue,
      Tag
    }

    #endregion

    #region Members

    public static IDictionary<string, string> ParseAttributes(string html)
    {
      IDictionary<string, string> result;

      // Keys ignore case and a repeated name overwrites, so href="a" HREF="b" yields one entry
      // holding b.
      result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

      if (!String.IsNullOrEmpty(html))
      {
        State state;
        Int32 i;
        String name;
        Int32 length;
        StringBuilder temp;

        temp = new StringBuilder();
        state = State.None;
        i = 0;
        name = null;
        length = html.Length;

        while (i < length)
        {
          Char current;
          Boolean isWhiteSpace;
          Boolean isQuote;

          current = html[i];
          isWhiteSpace = Char.IsWhiteSpace(current);
          isQuote = current == '"' || current == '\'';

          // Either quote character closes a quoted value, whichever one opened it.
          if (isWhiteSpace || (isQuote && (state == State.QuotedValue)))
          {
            // Whitespace after the element name ends it, so attribute scanning can begin.
            if ((state == State.Tag) && (state != State.None))
            {
              state = State.None;
            }
            else if (state == State.QuotedValue && !isQuote)
            {
              temp.Append(current);
            }
            else if ((state == State.Value) || (state == State.QuotedValue))
            {
              AddToDictionary(result, temp, ref name, ref state);
            }
          }
          else
          {
            Boolean isEqual;
            Boolean isLess;
            Boolean isGreater;
            Boolean isSlash;

            isEqual = current == '=';
            isLess = current == '<';
            isGreater = current == '>';
            isSlash = current == '/';

            // Once in Tag, every non-space character, including '>', is taken as part of the
            // element name.
            if ((isLess && (state == State.None)) ||
                (state == State.Tag))
            {
              state = State.Tag;
            }
            else if (isGreater || (isSlash && (i < (length - 1)) && (html[i + 1] == '>')))
            {
              // A '>' or '/>' outside the element name ends scanning; anything after it is
              // ignored.
              break;
            }
            else if (isEqual && (state == State.Name))
            {
              name = temp.ToString();
              temp.Length = 0;

              // Skips the opening quote: this increment plus the loop's own leaves i on the first
              // value character.
              if ((i < (length - 1)) && ((html[i + 1] == '"') || (html[i + 1] == '\'')))
              {
                state = State.QuotedValue;
                i++;
              }
              else
              {
                state = State.Value;
              }
            }
            else
            {
              // A stray quote or '=' between attributes is dropped instead of starting a name.
              if ((state == State.None) && !isQuote && !isEqual)
              {
                state = State.Name;
                temp.Append(current);
              }
              else if ((state == State.Name) || (state == State.Value) || (state == State.QuotedValue))
              {
                temp.Append(current);
              }
            }
          }

          i++;
        }

        // Flushes a trailing name or unquoted value, e.g. "a=1" with no closing '>' still gives
        // a=1; an unclosed quoted value is not added.
        if ((state == State.Name) || (state == State.Value))
        {
          AddToDictionary(result, temp, ref name, ref state);
        }
      }

      return result;
    }

    /// <summary>
    /// A bare name (state Name) is stored with an empty value; afterwards buffer, name and state
    /// are reset so the next attribute starts from None.
    /// </summary>
    private static void AddToDictionary(IDictionary<string, string> dictionary, StringBuilder temp, ref string name, ref State state)
    {
      State oldState;
      String value;

      oldState = state;

      if (oldState == State.Name)
      {
        name = temp.ToString();
        value = String.Empty;
      }
      else
      {
        value = temp.Length > 0 ? temp.ToString() : String.Empty;
      }

      dictionary[name] = value;

      state = State.None;
      name = null;
      temp.Length = 0;
    }

    #endregion
  }
}
