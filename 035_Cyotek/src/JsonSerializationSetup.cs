/*
 * Teaches the shared Json serializer to write and read System.Drawing values. RegisterFormatters
 * supplies writers for Color, Point, Size, Rectangle and Font, and RegisterParsers supplies the
 * matching readers. Color travels as a single string literal, while the other types travel as
 * dictionaries whose key names come from Resources, so the formatter and parser for a type must
 * agree on those keys. Both methods only register delegates; nothing is written or read until Json
 * later invokes them with a value or a reader.
 */
using System;
using System.Drawing;
using System.IO;
using Cyotek.Text;

namespace Cyotek
{
  [JsonSetup]
  internal static class JsonSerializationSetup
  {
    #region Static Methods

    /// <summary>
    /// Each formatter receives its value boxed as object in e and unboxes it to the registered
    /// type, so it must only be handed that exact type or the cast throws InvalidCastException.
    /// </summary>
    public static void RegisterFormatters()
    {
      // Color is reduced to the text from ToColorString, and the Color parser turns that text back
      // into a Color with ColorHelpers.FromString.
      Json.RegisterFormatter(typeof(Color), (d, e) => d.WriteStringLiteral(((Color)e).ToColorString()));
      Json.RegisterFormatter(typeof(Point), (d, e) =>
      {
        // The unboxed copy is held in a local so the inner dictionary-writing callback can read
        // its fields.
        Point value;

        value = (Point)e;
        d.WriteDictionary(() =>
        {
          d.WriteKey(Resources.JsonKey_X);
          d.WriteValue(value.X);
          d.WriteKey(Resources.JsonKey_Y);
          d.WriteValue(value.Y);
        });
      });
      Json.RegisterFormatter(typeof(Size), (d, e) =>
      {
        Size value;

        value = (Size)e;
        d.WriteDictionary(() =>
        {
          d.WriteKey(Resources.JsonKey_Width);
          d.WriteValue(value.Width);
          d.WriteKey(Resources.JsonKey_Height);
          d.WriteValue(value.Height);
        });
      });
      // Keys are written in the order X, Y, Width, Height; Rectangle(10, 20, 30, 40) becomes a
      // dictionary with those four keys holding 10, 20, 30 and 40.
      Json.RegisterFormatter(typeof(Rectangle), (d, e) =>
      {
        Rectangle value;

        value = (Rectangle)e;
        d.WriteDictionary(() =>
        {
          d.WriteKey(Resources.JsonKey_X);
          d.WriteValue(value.X);
          d.WriteKey(Resources.JsonKey_Y);
          d.WriteValue(value.Y);
          d.WriteKey(Resources.JsonKey_Width);
          d.WriteValue(value.Width);
          d.WriteKey(Resources.JsonKey_Height);
          d.WriteValue(value.Height);
        });
      });
      Json.RegisterFormatter(typeof(Font), (d, e) =>
      {
        Font value;

        value = (Font)e;
        d.WriteDictionary(() =>
        {
          d.WriteKey(Resources.JsonKey_Name);
          d.WriteValue(value.Name);
          d.WriteKey(Resources.JsonKey_Size);
          // SizeInPoints is written rather than Size, so a font built in another unit is still
          // stored in points, which is the unit the Font(string, float, FontStyle) constructor in
          // the parser assumes.
          d.WriteValue(value.SizeInPoints);
          d.WriteKey(Resources.JsonKey_Bold);
          d.WriteValue(value.Bold);
          d.WriteKey(Resources.JsonKey_Italic);
          d.WriteValue(value.Italic);
          d.WriteKey(Resources.JsonKey_Underline);
          d.WriteValue(value.Underline);
          d.WriteKey(Resources.JsonKey_Strikeout);
          d.WriteValue(value.Strikeout);
        });
      });
    }

    /// <summary>
    /// Each dictionary parser starts from defaults and overwrites a field whenever its key appears,
    /// matching keys case-insensitively, so keys may come in any order, a repeated key keeps its
    /// last value and a missing key leaves its default.
    /// </summary>
    public static void RegisterParsers()
    {
      // The literal is cast to string before conversion, so a literal of another type throws
      // InvalidCastException.
      Json.RegisterParser(typeof(Color), (r, t) => r.ReadLiteral(v => ColorHelpers.FromString((string)v)));
      Json.RegisterParser(typeof(Font), (r, t) =>
      {
        string name;
        float size;
        FontStyle style;

        // Without a Size key the size stays 0, and the Font constructor rejects sizes not greater
        // than zero, so such input ends in an ArgumentException.
        name = null;
        size = 0;
        style = FontStyle.Regular;

        r.ParseDictionary(k =>
        {
          if (string.Equals(Resources.JsonKey_Name, k, StringComparison.OrdinalIgnoreCase))
          {
            name = (string)JsonReader.SimpleConvert(r, typeof(string));
          }
          else if (string.Equals(Resources.JsonKey_Size, k, StringComparison.OrdinalIgnoreCase))
          {
            size = (float)JsonReader.NumericConvert(r, typeof(float));
          }
          else if (string.Equals(Resources.JsonKey_Bold, k, StringComparison.OrdinalIgnoreCase))
          {
            // Style flags are OR-ed in, so a later false for the same key does not clear a flag
            // already set; Bold true then Italic true gives FontStyle.Bold | FontStyle.Italic.
            if ((bool)JsonReader.SimpleConvert(r, typeof(bool)))
            {
              style |= FontStyle.Bold;
            }
          }
          else if (string.Equals(Resources.JsonKey_Italic, k, StringComparison.OrdinalIgnoreCase))
          {
            if ((bool)JsonReader.SimpleConvert(r, typeof(bool)))
            {
              style |= FontStyle.Italic;
            }
          }
          else if (string.Equals(Resources.JsonKey_Underline, k, StringComparison.OrdinalIgnoreCase))
          {
            if ((bool)JsonReader.SimpleConvert(r, typeof(bool)))
            {
              style |= FontStyle.Underline;
            }
          }
          else if (string.Equals(Resources.JsonKey_Strikeout, k, StringComparison.OrdinalIgnoreCase))
          {
            if ((bool)JsonReader.SimpleConvert(r, typeof(bool)))
            {
              style |= FontStyle.Strikeout;
            }
          }
          else
          {
            // Any key outside the six recognised ones aborts the whole parse, with the offending
            // key placed between two message fragments from Resources.
            throw new InvalidDataException(string.Concat(Resources.Font_JsonDeserialization_InvalidKey1, k, Resources.Font_JsonDeserialization_InvalidKey2));
          }
        });

        return new Font(name, size, style);
      });
      // This second Font parser reads the family name from the Family key and the size from the
      // EmSize key instead of Name and Size, handling the four style keys the same way; how a
      // repeated registration for one type is resolved is up to Json.RegisterParser.
      Json.RegisterParser(typeof(Font), (r, t) =>
      {
        string name;
        float size;
        FontStyle style;

        name = null;
        size = 0;
        style = FontStyle.Regular;

        r.ParseDictionary(k =>
        {
          if (string.Equals(Resources.JsonKey_Family, k, StringComparison.OrdinalIgnoreCase))
          {
            name = (string)JsonReader.SimpleConvert(r, typeof(string));
          }
          else if (string.Equals(Resources.JsonKey_EmSize, k, StringComparison.OrdinalIgnoreCase))
          {
            size = (float)JsonReader.NumericConvert(r, typeof(float));
          }
          else if (string.Equals(Resources.JsonKey_Bold, k, StringComparison.OrdinalIgnoreCase))
          {
            if ((bool)JsonReader.SimpleConvert(r, typeof(bool)))
            {
              style |= FontStyle.Bold;
            }
          }
          else if (string.Equals(Resources.JsonKey_Italic, k, StringComparison.OrdinalIgnoreCase))
          {
            if ((bool)JsonReader.SimpleConvert(r, typeof(bool)))
            {
              style |= FontStyle.Italic;
            }
          }
          else if (string.Equals(Resources.JsonKey_Underline, k, StringComparison.OrdinalIgnoreCase))
          {
            if ((bool)JsonReader.SimpleConvert(r, typeof(bool)))
            {
              style |= FontStyle.Underline;
            }
          }
          else if (string.Equals(Resources.JsonKey_Strikeout, k, StringComparison.OrdinalIgnoreCase))
          {
            if ((bool)JsonReader.SimpleConvert(r, typeof(bool)))
            {
              style |= FontStyle.Strikeout;
            }
          }
          else
          {
            throw new InvalidDataException(string.Concat(Resources.Font_JsonDeserialization_InvalidKey1, k, Resources.Font_JsonDeserialization_InvalidKey2));
          }
        });

        return new Font(name, size, style);
      });
      Json.RegisterParser(typeof(Point), (r, t) =>
      {
        int x;
        int y;

        // Both coordinates default to 0, so an empty dictionary yields Point(0, 0).
        x = 0;
        y = 0;

        r.ParseDictionary(k =>
        {
          if (string.Equals(Resources.JsonKey_X, k, StringComparison.OrdinalIgnoreCase))
          {
            x = (int)JsonReader.NumericConvert(r, typeof(int));
          }
          else if (string.Equals(Resources.JsonKey_Y, k, StringComparison.OrdinalIgnoreCase))
          {
            y = (int)JsonReader.NumericConvert(r, typeof(int));
          }
          else
          {
            // Only X and Y are accepted here; a Width key, for instance, throws
            // InvalidDataException.
            throw new InvalidDataException(string.Concat(Resources.Point_JsonDeserialization_InvalidKey1, k, Resources.Point_JsonDeserialization_InvalidKey2));
          }
        });

        return new Point(x, y);
      });
      // Width and height are passed to Size exactly as read, negative values included.
      Json.RegisterParser(typeof(Size), (r, t) =>
      {
        int width;
        int height;

        width = 0;
        height = 0;

        r.ParseDictionary(k =>
        {
          if (string.Equals(Resources.JsonKey_Width, k, StringComparison.OrdinalIgnoreCase))
          {
            width = (int)JsonReader.NumericConvert(r, typeof(int));
          }
          else if (string.Equals(Resources.JsonKey_Height, k, StringComparison.OrdinalIgnoreCase))
          {
            height = (int)JsonReader.NumericConvert(r, typeof(int));
          }
          else
          {
            throw new InvalidDataException(string.Concat(Resources.Size_JsonDeserialization_InvalidKey1, k, Resources.Size_JsonDeserialization_InvalidKey2));
          }
        });

        return new Size(width, height);
      });
      Json.RegisterParser(typeof(Rectangle), (r, t) =>
      {
        int x;
        int y;
        int width;
        int height;

        x = 0;
        y = 0;
        width = 0;
        height = 0;

        r.ParseDictionary(k =>
        {
          if (string.Equals(Resources.JsonKey_X, k, StringComparison.OrdinalIgnoreCase))
          {
            x = (int)JsonReader.NumericConvert(r, typeof(int));
          }
          else if (string.Equals(Resources.JsonKey_Y, k, StringComparison.OrdinalIgnoreCase))
          {
            y = (int)JsonReader.NumericConvert(r, typeof(int));
          }
          else if (string.Equals(Resources.JsonKey_Width, k, StringComparison.OrdinalIgnoreCase))
          {
            width = (int)JsonReader.NumericConvert(r, typeof(int));
          }
          else if (string.Equals(Resources.JsonKey_Height, k, StringComparison.OrdinalIgnoreCase))
          {
            height = (int)JsonReader.NumericConvert(r, typeof(int));
          }
          else
          {
            throw new InvalidDataException(string.Concat(Resources.Rectangle_JsonDeserialization_InvalidKey1, k, Resources.Rectangle_JsonDeserialization_InvalidKey2));
          }
        });

        return new Rectangle(x, y, width, height);
      });
    }

    #endregion Static Methods
  }
}
