/*
 * Extracts attribute name/value pairs from an HTML start tag such as `<a href="x" id=y>`, giving
 * href = x and id = y. ParseAttributes walks the text one character at a time through a small
 * state machine, skipping the tag name and stopping at `>` or `/>`. It calls Save to store each
 * finished pair and reset the shared buffer, current key and state. Keys compare
 * case-insensitively.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Cyotek.Net.Http
{
    internal static class HtmlAttributeParser
    {
        #region Enums

        /// <summary>
        /// Parser position: between attributes, reading a name, reading an unquoted or quoted
        /// value, or skipping the tag name after `&lt;`.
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

        #region Methods

        public static IDictionary<string, string> ParseAttributes(string html)
        {
            Dictionary<string, string> results;

            if (string.IsNullOrEmpty(html))
            {
                // Empty or null input still returns a usable, case-insensitive empty dictionary.
                results = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            }
            else
            {
                StringBuilder buffer;
                string current;
                int length;
                int index;
                State state;
                char ch;
                bool isQuote;

                results = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                buffer = new StringBuilder();
                state = State.None;
                current = null;
                length = html.Length;

                for (index = 0; index < length; index++)
                {
                    ch = html[index];
                    isQuote = ch == '"' || ch == '\'';

                    // A quote only counts here while in QuotedValue, where either quote character
                    // closes the value.
                    if (char.IsWhiteSpace(ch) || (isQuote && state == State.QuotedValue))
                    {
                        if (state == State.Tag)
                        {
                            // Whitespace ends the tag name, so attribute scanning begins.
                            state = State.None;
                        }
                        else if (state == State.QuotedValue && !isQuote)
                        {
                            buffer.Append(ch);
                        }
                        else if (state == State.Value || state == State.QuotedValue)
                        {
                            // Whitespace ends an unquoted value, and a quote ends a quoted one.
                            Save(results, buffer, ref current, ref state);
                        }
                    }
                    else if ((ch == '<' && state == State.None) || state == State.Tag)
                    {
                        // Every non-whitespace character after `<` is treated as part of the tag
                        // name and discarded.
                        state = State.Tag;
                    }
                    else if (ch == '>' || (ch == '/' && index < length - 1 && html[index + 1] == '>'))
                    {
                        // Parsing stops at the end of the tag; later text is ignored.
                        break;
                    }
                    else if (ch == '=' && state == State.Name)
                    {
                        current = buffer.ToString();
                        buffer.Length = 0;

                        if (index < length - 1 && (html[index + 1] == '"' || html[index + 1] == '\''))
                        {
                            state = State.QuotedValue;
                            // Skips the opening quote so it is not appended to the value.
                            index++;
                        }
                        else
                        {
                            state = State.Value;
                        }
                    }
                    else if (state == State.None && !isQuote && ch != '=')
                    {
                        // A new attribute name starts at the first character that is not a quote
                        // or `=`.
                        state = State.Name;
                        buffer.Append(ch);
                    }
                    else if (state == State.Name || state == State.Value || state == State.QuotedValue)
                    {
                        buffer.Append(ch);
                    }
                }

                // A name without `=` or an unquoted value can end at the end of the input, so it
                // is stored here; an unclosed quoted value is dropped.
                if (state == State.Name)
                {
                    Save(results, buffer, ref current, ref state);
                }
                else if (state == State.Value)
                {
                    Save(results, buffer, ref current, ref state);
                }
            }

            return results;
        }

        private static void Save(IDictionary<string, string> attributes, StringBuilder buffer, ref string current, ref State state)
        {
            State savedState;
            string value;

            savedState = state;

            if (savedState == State.Name)
            {
                current = buffer.ToString();
                value = string.Empty;
            }
            else
            {
                value = buffer.Length > 0 ? buffer.ToString() : string.Empty;
            }

            // A repeated key overwrites the earlier value, so the last occurrence wins.
            attributes[current] = value;

            buffer.Length = 0;
            current = null;
            // Resetting to None lets the next non-space character start a new name.
            state = State.None;
        }

        #endregion
    }
}
