/*
 * Splits CSV text from a StreamReader into rows of field strings, one row per ReadNextRow call.
 * ParseNextValue peeks the next character to choose between a quoted field, where doubled quotes
 * become one and line breaks are kept, and a plain field that stops at a comma or line break.
 * After each field, ThisCharacterIsEndOfLine consumes the separator and tells the row loop whether
 * more fields follow. The StringBuilder is cleared and refilled for every field.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Cyotek.IO
{
    /// <summary>
    /// Represents a CSV line parser.
    /// </summary>
    public sealed class CsvRowParser
    {
        #region Instance Fields

        private readonly StringBuilder _builder;

        private readonly StreamReader _stream;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CsvRowParser"/> class.
        /// </summary>
        /// <param name="stream">The stream to read the file from.</param>
        public CsvRowParser(StreamReader stream)
        {
            _stream = stream;
            _builder = new StringBuilder();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Reads the next row from the data source.
        /// </summary>
        /// <param name="removeEnclosingQuotes">if set to <c>true</c>, the quotes enclosing a value will be removed; otherwise, <c>false</c>.</param>
        /// <returns>A <see cref="List{T}"/> containing the fields for the next row.</returns>
        public List<string> ReadNextRow(bool removeEnclosingQuotes = true)
        {
            List<string> results;
            Tuple<string, bool> result;

            results = new List<string>();

            // Item2 is true only when a comma followed the field, so "a,\n" yields ("a", true)
            // then ("", false), giving ["a", ""]. A null Item1 means end of stream, so "a," at end
            // of stream gives just ["a"].
            do
            {
                result = this.ParseNextValue(removeEnclosingQuotes);

                if (result.Item1 != null)
                {
                    results.Add(result.Item1);
                }
            } while (result.Item2);

            // An exhausted stream yields no fields and returns null, while an empty line returns a
            // list holding one empty string.
            return results.Count > 0 ? results : null;
        }

        private Tuple<string, bool> ParseNextValue(bool removeQuotes)
        {
            _builder.Clear();

            // Peek leaves the character unread, so ParseValue still sees it as the field's first
            // character.
            switch (_stream.Peek())
            {
                case -1:
                    return Tuple.Create<string, bool>(null, false);
                case '"':
                    this.ParseQuotedValue(removeQuotes);
                    return Tuple.Create<string, bool>(_builder.ToString(), !this.ThisCharacterIsEndOfLine());
                default:
                    this.ParseValue();
                    return Tuple.Create<string, bool>(_builder.ToString(), !this.ThisCharacterIsEndOfLine());
            }
        }

        private void ParseQuotedValue(bool removeQuotes)
        {
            int character;

            // Discards the opening quote that Peek found.
            _stream.Read();

            if (!removeQuotes)
            {
                _builder.Append('"');
            }

            while (true)
            {
                character = _stream.Read();

                if (character == -1)
                {
                    throw new CsvException(StringResources.UnclosedQuotes);
                }

                // A quote followed by another quote is an escaped literal, so "a""b" yields a"b.
                // Any other quote closes the field, and the character after it is left for
                // ThisCharacterIsEndOfLine.
                if (character == '"')
                {
                    if (_stream.Peek() == '"')
                    {
                        _stream.Read();
                        _builder.Append('"');
                        continue;
                    }

                    // With removeQuotes false, the outer quotes are kept, but escaped pairs are
                    // still collapsed to one quote.
                    if (!removeQuotes)
                    {
                        _builder.Append('"');
                    }
                    break;
                }

                _builder.Append((char)character);
            }
        }

        private void ParseValue()
        {
            int character;

            while (true)
            {
                character = _stream.Peek();

                // The terminator is only peeked, so ThisCharacterIsEndOfLine is the one that
                // consumes it.
                if (character == -1 || character == '\r' || character == '\n' || character == ',')
                {
                    break;
                }

                _stream.Read();
                _builder.Append((char)character);
            }
        }

        /// <summary>
        /// This reads the character rather than peeking it. A lone CR and a CR LF pair both come
        /// back as LF, so line endings compare the same.
        /// </summary>
        private int PeekNextCharacter()
        {
            int character;

            character = _stream.Read();

            if (character == '\r')
            {
                if (_stream.Peek() == '\n')
                {
                    _stream.Read();
                }

                character = '\n';
            }

            return character;
        }

        private bool ThisCharacterIsEndOfLine()
        {
            int character;

            character = this.PeekNextCharacter();

            switch (character)
            {
                case -1:
                case '\n':
                    return true;
                case ',':
                    return false;
                // Any other character after a field, such as the c in "ab"c, cannot start a new
                // field and is rejected.
                default:
                    throw new CsvException(string.Format(StringResources.UnparseableCharacter, (char)character));
            }
        }

        #endregion
    }
}
