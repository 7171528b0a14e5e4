/*
 * Builds one output string from script-supplied arguments. The first argument can be a message
 * that holds percent tokens, or plain text followed by values. FormatArguments turns args[0] into
 * the message and calls FormatPageFrom with an offset of 1. FormatPageFrom substitutes tokens
 * through FormatFormat when IsFormat finds a recognised token, and otherwise joins the message and
 * the values with spaces through FormatAuto. Each value is rendered through
 * FormatValueWithOptions: Jint values by their runtime type, ExpandoObject as pretty JSON, and
 * anything else through ToString.
 */
using System;
using System.Dynamic;
using System.Text;
using Cyotek.Text;
using Jint.Native;
using Jint.Runtime;

namespace Cyotek.ApplicationServices.Scripting
{
  internal static class PageFormatter
  {
    #region Private Constants

    /// <summary>
    /// The same character starts a token and, as the second character of a pair, stands for a
    /// literal percent sign.
    /// </summary>
    private const char c_format = '%';
    private const char c_float = 'f';
    private const char c_integer = 'i';
    private const char c_decimal = 'd';
    private const char c_object = 'o';
    private const char c_extendedObject = 'O';
    private const char c_percent = '%';
    private const char c_string = 's';
    private const char c_char = 'c';

    #endregion

    #region Public Static Methods

    public static string FormatValue(object value)
    {
      return FormatValueWithOptions(value, false);
    }

    /// <summary>
    /// When preserveNull is false, a null input or a Jint undefined or null value gives a null
    /// result. StringBuilder.Append treats that null as adding nothing.
    /// </summary>
    public static string FormatValueWithOptions(object value, bool preserveNull)
    {
      string results;
      JsValue jsValue;

      jsValue = value as JsValue;

      if (jsValue != null)
      {
        results = GetOutputForPrimitiveTypes(jsValue, preserveNull);
      }
      else if (value == null)
      {
        results = preserveNull ? StringLookup.GetString(15293) : null;
      }
      else if (value is ExpandoObject)
      {
        results = Json.Format(value, JsonOptions.Pretty);
      }
      else
      {
        results = value.ToString();
      }

      return results;
    }

    public static string FormatPage(string format, params object[] args)
    {
      return FormatPageFrom(format, args, 0);
    }

    public static string FormatPageFrom(string format, object[] args, int tokenOffset)
    {
      string results;

      // With fewer than two arguments, format is returned unchanged, even when args holds one
      // value.
      if (args == null || args.Length < 2)
      {
        results = format;
      }
      else if (IsFormat(format))
      {
        results = FormatFormat(format, args, tokenOffset);
      }
      else
      {
        results = FormatAuto(format, args, tokenOffset);
      }

      return results;
    }

    public static string FormatArguments(object[] args)
    {
      if (args == null || args.Length == 0)
      {
        return null;
      }

      // The offset of 1 keeps the message in args[0] from being used again as a substitution value
      // or appended to itself.
      return FormatPageFrom(ConvertToString(args[0]), args, 1);
    }

    #endregion

    #region Private Static Methods

    private static string ConvertToString(object value)
    {
      string text;

      if (value == null)
      {
        return StringLookup.GetString(14869);
      }

      text = value as string;

      // Strings pass through unchanged. Other values use preserveNull so that Jint null and
      // undefined become lookup text rather than vanishing.
      return text ?? FormatValueWithOptions(value, true);
    }

    private static string FormatAuto(string value, object[] args, int tokenOffset)
    {
      string results;

      if (args == null || args.Length == 0)
      {
        results = string.Empty;
      }
      else if (args.Length == 1)
      {
        results = FormatValue(args[0]);
      }
      else
      {
        StringBuilder sb;

        sb = new StringBuilder();

        // For example, FormatArguments with ["a", 5, true] gives value "a" and tokenOffset 1, so
        // the result is "a 5 True".
        if (value != null)
        {
          sb.Append(value);
          sb.Append(' ');
        }

        for (int i = tokenOffset; i < args.Length; i++)
        {
          if (i > tokenOffset)
          {
            sb.Append(' ');
          }

          sb.Append(FormatValue(args[i]));
        }

        results = sb.ToString();
      }

      return results;
    }

    private static string FormatFormat(string value, object[] args, int tokenOffset)
    {
      StringBuilder sb;
      int formatCount;
      int argCount;
      int length;

      sb = new StringBuilder();
      // formatCount is the next args index a token consumes. It starts at tokenOffset so the
      // format string itself is skipped.
      formatCount = tokenOffset;
      argCount = args.Length;
      length = value.Length;

      for (int i = 0; i < length; i++)
      {
        char c1;
        char c2;

        c1 = value[i];

        // A trailing '%' with no following character fails this test and is copied literally by
        // the else branch.
        if (c1 == c_format && i < length - 1)
        {
          i++;

          c2 = value[i];

          if (formatCount < argCount)
          {
            switch (c2)
            {
              case c_string:
                sb.Append(ConvertToString(args[formatCount]));
                formatCount++;
                break;
              case c_integer:
                int intResults;

                // A failed parse leaves intResults at 0. For example, "%s=%i" with args ["%s=%i",
                // "x", "7.5"] gives "x=0".
                int.TryParse(ConvertToString(args[formatCount]), out intResults);

                sb.Append(intResults);

                formatCount++;
                break;
              case c_decimal:
                int.TryParse(ConvertToString(args[formatCount]), out intResults);

                sb.Append(intResults);

                formatCount++;
                break;
              case c_float:
                // Parsing and the later Append both use the current culture, and a failed parse
                // appends 0.
                float.TryParse(ConvertToString(args[formatCount]), out float floatResult);

                sb.Append(floatResult);
                formatCount++;
                break;
              case c_object:
                sb.Append(ConvertToString(args[formatCount]));
                formatCount++;
                break;
              case c_extendedObject:
                sb.Append(Json.Format(args[formatCount], JsonOptions.None));
                formatCount++;
                break;
              // A literal percent consumes no argument. Once the arguments run out, though, "%%"
              // is copied as both characters by the else branch below.
              case c_percent:
                sb.Append(c2);
                break;
              // %c consumes no argument and writes nothing.
              case c_char:
                // no-op
                break;
              default:
                // unknown control, treat rather than throw
                sb.Append(c1);
                sb.Append(c2);
                break;
            }
          }
          else
          {
            // no more tokens for controls, copy as is and continue
            sb.Append(c1);
            sb.Append(c2);
          }
        }
        else
        {
          sb.Append(c1);
        }
      }

      return sb.ToString();
    }

    private static string GetOutputForPrimitiveTypes(JsValue value, bool preserveNull)
    {
      string results;

      switch (value.Type)
      {
        case Types.None:
          results = string.Empty;
          break;
        case Types.String:
          results = value.AsString();
          break;
        case Types.Number:
          // The double is rendered through ToString with the current culture.
          results = value.AsNumber().ToString();
          break;
        case Types.Boolean:
          // .NET renders booleans as "True" or "False".
          results = value.AsBoolean().ToString();
          break;
        case Types.Object:
          results = value.ToObject().ToString();
          break;
        case Types.Undefined:
          results = preserveNull ? StringLookup.GetString(15219) : null;
          break;
        case Types.Null:
          results = preserveNull ? StringLookup.GetString(14866) : null;
          break;
        default:
          results = value.AsString();
          break;
      }
      return results;
    }

    private static bool IsFormat(string value)
    {
      bool results;

      results = false;

      // The loop stops one character early, so a '%' in the last position is never tested. A
      // single '%' in a string yields false.
      for (int i = 0; i < value.Length - 1; i++)
      {
        if (value[i] == c_format)
        {
          char next;

          next = value[i + 1];

          switch (next)
          {
            case c_float:
            case c_decimal:
            case c_integer:
            case c_object:
            case c_extendedObject:
            case c_string:
            case c_percent:
            case c_char:
              results = true;
              break;

            default:
              // An unrecognised pair is skipped as a unit, so its second character is never tested
              // as the start of a token.
              i++;
              break;
          }

          if (results)
          {
            break;
          }
        }
      }
      return results;
    }

    #endregion
  }
}
