using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Cyotek
{
  /// <summary>
  /// String helpers: matching, splitting, escaping, line breaks and mnemonics.
  /// </summary>
  public static partial class StringExtensions
  {
    #region Static Methods

    /// <summary>
    /// Puts an ampersand before the first occurrence of accelerator (ignoring case), or appends
    /// "(&amp;X)" when the text does not contain it.
    /// </summary>
    public static string AddMnemonic(this string value, char accelerator)
    {
      int index;

      if (string.IsNullOrEmpty(value) || accelerator == '\0' || HasMnemonic(value))
      {
        return value;
      }

      index = value.IndexOf(accelerator.ToString(), StringComparison.OrdinalIgnoreCase);

      return index != -1 ? value.Insert(index, "&") : value + " (&" + char.ToUpperInvariant(accelerator) + ")";
    }

    public static bool ContainsAny(this string value, char[] characters)
    {
      return value != null && value.IndexOfAny(characters) != -1;
    }

    public static int CountOf(this string value, char character)
    {
      int result;

      result = 0;
      foreach (char c in value ?? string.Empty)
      {
        if (c == character)
        {
          result++;
        }
      }

      return result;
    }

    public static bool EndsWithAny(this string value, char[] characters)
    {
      return !string.IsNullOrEmpty(value) && Array.IndexOf(characters, value[value.Length - 1]) != -1;
    }

    /// <summary>
    /// Turns the escapes written by <see cref="ToEscapedLiteral"/> (\\ \n \r \t \0) back into the
    /// characters; unknown escapes are kept as they are.
    /// </summary>
    public static string FromEscapedLiteral(string value)
    {
      StringBuilder result;

      if (string.IsNullOrEmpty(value) || value.IndexOf('\\') == -1)
      {
        return value;
      }

      result = new StringBuilder(value.Length);

      for (int i = 0; i < value.Length; i++)
      {
        char c;

        c = value[i];

        if (c == '\\' && i + 1 < value.Length)
        {
          char next;

          next = value[i + 1];
          switch (next)
          {
            case '\\':
              c = '\\';
              break;
            case 'n':
              c = '\n';
              break;
            case 'r':
              c = '\r';
              break;
            case 't':
              c = '\t';
              break;
            case '0':
              c = '\0';
              break;
            default:
              result.Append(c);
              continue;
          }

          i++;
        }

        result.Append(c);
      }

      return result.ToString();
    }

    /// <summary>
    /// True when the text has an ampersand that is not part of a doubled "&amp;&amp;".
    /// </summary>
    public static bool HasMnemonic(string value)
    {
      return !string.IsNullOrEmpty(value) && value.Replace("&&", string.Empty).IndexOf('&') != -1;
    }

    public static bool IsUppercase(this string value)
    {
      foreach (char c in value)
      {
        if (char.IsLower(c))
        {
          return false;
        }
      }

      return true;
    }

    public static string MailMerge(this string value, IDictionary<string, string> fields)
    {
      return value.MailMerge(fields, "%", "%");
    }

    public static string MailMerge(this string value, IDictionary<string, string> fields, char tokenStart, char tokenEnd)
    {
      return value.MailMerge(fields, tokenStart.ToString(), tokenEnd.ToString());
    }

    /// <summary>
    /// Replaces each tokenStart + field name + tokenEnd (name ignoring case) with the field's value; other text stays.
    /// </summary>
    public static string MailMerge(this string value, IDictionary<string, string> fields, string tokenStart, string tokenEnd)
    {
      if (!string.IsNullOrEmpty(value) && fields != null)
      {
        foreach (KeyValuePair<string, string> field in fields)
        {
          value = System.Text.RegularExpressions.Regex.Replace(value, System.Text.RegularExpressions.Regex.Escape(tokenStart + field.Key + tokenEnd), (field.Value ?? string.Empty).Replace("$", "$$"), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
        }
      }

      return value;
    }

    /// <summary>
    /// Whether the two strings are equal, ignoring case.
    /// </summary>
    public static bool Matches(this string value, string other)
    {
      return string.Equals(value, other, StringComparison.OrdinalIgnoreCase);
    }

    public static string NormalizeLinebreaks(this string value, LinebreakStyle style)
    {
      string linebreak;

      if (string.IsNullOrEmpty(value))
      {
        return value;
      }

      linebreak = style == LinebreakStyle.Windows ? "\r\n" : style == LinebreakStyle.Unix ? "\n" : string.Empty;

      return value.Replace("\r\n", "\n").Replace('\r', '\n').Replace("\n", linebreak);
    }

    /// <summary>
    /// Splits "PascalCase" words apart: "ReadWrite" becomes "Read Write".
    /// </summary>
    public static string ParseByCapitalLetters(this string value)
    {
      StringBuilder result;

      result = new StringBuilder(value.Length + 8);

      for (int i = 0; i < value.Length; i++)
      {
        if (i > 0 && char.IsUpper(value[i]) && (!char.IsUpper(value[i - 1]) || (i + 1 < value.Length && char.IsLower(value[i + 1]))) && value[i - 1] != ' ')
        {
          result.Append(' ');
        }

        result.Append(value[i]);
      }

      return result.ToString();
    }

    /// <summary>
    /// Splits on separator except inside double quotes; quotes are removed and "" inside quotes
    /// stands for one quote. Null or empty text gives no parts.
    /// </summary>
    public static string[] QuotedSplit(this string value, char separator)
    {
      List<string> result;
      StringBuilder part;
      bool inQuotes;

      result = new List<string>();

      if (string.IsNullOrEmpty(value))
      {
        return result.ToArray();
      }

      part = new StringBuilder();
      inQuotes = false;

      for (int i = 0; i < value.Length; i++)
      {
        char c;

        c = value[i];

        if (c == '"')
        {
          if (inQuotes && i + 1 < value.Length && value[i + 1] == '"')
          {
            part.Append('"');
            i++;
          }
          else
          {
            inQuotes = !inQuotes;
          }
        }
        else if (c == separator && !inQuotes)
        {
          result.Add(part.ToString());
          part.Length = 0;
        }
        else
        {
          part.Append(c);
        }
      }

      result.Add(part.ToString());

      return result.ToArray();
    }

    public static string RemoveAll(this string value, char character)
    {
      return value?.Replace(character.ToString(), string.Empty);
    }

    public static string[] Split(this string value, string separator)
    {
      return value.Split(new[] { separator }, StringSplitOptions.None);
    }

    /// <summary>
    /// Lazily yields the parts between separators, empty parts included.
    /// </summary>
    public static IEnumerable<string> SplitEx(this string value, params char[] separators)
    {
      int start;

      start = 0;

      for (int i = 0; i < value.Length; i++)
      {
        if (Array.IndexOf(separators, value[i]) != -1)
        {
          yield return value.Substring(start, i - start);
          start = i + 1;
        }
      }

      yield return value.Substring(start);
    }

    public static bool StartsWith(this string value, char character)
    {
      return !string.IsNullOrEmpty(value) && value[0] == character;
    }

    public static bool StartsWithAny(this string value, char[] characters)
    {
      return !string.IsNullOrEmpty(value) && Array.IndexOf(characters, value[0]) != -1;
    }

    /// <summary>
    /// A CSV field: quoted (with quotes doubled) when it holds a comma, quote or line break.
    /// </summary>
    public static string ToCsvString(this string value)
    {
      if (string.IsNullOrEmpty(value) || value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) == -1)
      {
        return value ?? string.Empty;
      }

      return "\"" + value.Replace("\"", "\"\"") + "\"";
    }

    /// <summary>
    /// Writes backslashes and control characters as escapes (\\ \n \r \t \0) so the text fits on
    /// one line.
    /// </summary>
    public static string ToEscapedLiteral(string value)
    {
      StringBuilder result;

      if (string.IsNullOrEmpty(value))
      {
        return value;
      }

      result = new StringBuilder(value.Length + 8);

      foreach (char c in value)
      {
        switch (c)
        {
          case '\\':
            result.Append("\\\\");
            break;
          case '\n':
            result.Append("\\n");
            break;
          case '\r':
            result.Append("\\r");
            break;
          case '\t':
            result.Append("\\t");
            break;
          case '\0':
            result.Append("\\0");
            break;
          default:
            result.Append(c);
            break;
        }
      }

      return result.ToString();
    }

    /// <summary>
    /// The text with its escapes (\\ \n \r \t \0) turned into the characters.
    /// </summary>
    public static string ToLiteral(this string value)
    {
      return FromEscapedLiteral(value);
    }

    /// <summary>
    /// Removes one occurrence of the character from the end of the text.
    /// </summary>
    public static string TrimEndChar(this string value, char character)
    {
      return !string.IsNullOrEmpty(value) && value[value.Length - 1] == character ? value.Substring(0, value.Length - 1) : value;
    }

    public static string TrimEndingDirectorySeparatorCharacters(this string value)
    {
      return value?.TrimEnd(IO.Path.DirectorySeparators);
    }

    public static string TrimStartingDirectorySeparatorCharacters(this string value)
    {
      return value?.TrimStart(IO.Path.DirectorySeparators);
    }

    /// <summary>
    /// Removes one occurrence of the character from the start of the text.
    /// </summary>
    public static string TrimStartChar(this string value, char character)
    {
      return !string.IsNullOrEmpty(value) && value[0] == character ? value.Substring(1) : value;
    }

    public static string TrimWhitespace(this string value)
    {
      return value?.Trim();
    }

    /// <summary>
    /// Cuts the text to at most length characters, ending it with an ellipsis when cut.
    /// </summary>
    public static string Truncate(this string value, int length)
    {
      return Truncate(value, length, Strings.Ellipsis);
    }

    public static string Truncate(this string value, int length, string suffix)
    {
      if (string.IsNullOrEmpty(value) || value.Length <= length)
      {
        return value;
      }

      return value.Substring(0, Math.Max(0, length - suffix.Length)) + suffix;
    }

    #endregion
  }
}
