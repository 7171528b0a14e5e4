/*
 * Writes typed values as culture-invariant text that the readers in XmlNodeExtensions and
 * XmlReaderExtensions parse back. WriteAttributeString overloads format one value on the current
 * element. WriteElementString overloads either emit one text element, or open an element, write
 * attributes through the attribute overloads and close it. Byte arrays carry a scheme attribute
 * naming their encoding, and WriteUnmatchedAttributeString writes an attribute only when it
 * differs from a default.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;
using Cyotek.Text;

namespace Cyotek.Xml
{
  /// <summary>
  /// Extends the <see cref="XmlWriter"/> class to add support for simple datatype reading and writing.
  /// </summary>
  public static class XmlWriterExtensions
  {
    #region Static Methods

    public static void WriteAttributeString(this XmlWriter writer, string name, bool value)
    {
      // bool.ToString gives "True" or "False"; lowering it yields the XML schema spelling, which
      // Convert.ToBoolean still reads.
      writer.WriteAttributeString(name, value.ToString().ToLowerInvariant());
    }

    public static void WriteAttributeString(this XmlWriter writer, string name, TimeSpan value)
    {
      // TimeSpan.ToString uses the invariant constant format, so ninety minutes becomes
      // "01:30:00", which the TimeSpan readers parse back.
      writer.WriteAttributeString(name, value.ToString());
    }

    public static void WriteAttributeString(this XmlWriter writer, string name, DateTime value)
    {
      // The "s" format writes year through seconds with a T separator and no fraction or time
      // zone, so sub-second precision and the DateTime's Kind are not stored.
      writer.WriteAttributeString(name, value.ToString("s"));
    }

    public static void WriteAttributeString(this XmlWriter writer, string name, DateTime? value)
    {
      // A null value writes no attribute at all, so readers return their default.
      if (value.HasValue)
      {
        WriteAttributeString(writer, name, value.Value);
      }
    }

    public static void WriteAttributeString(this XmlWriter writer, string name, decimal value)
    {
      writer.WriteAttributeString(name, value.ToString(CultureInfo.InvariantCulture));
    }

    public static void WriteAttributeString(this XmlWriter writer, string name, int value)
    {
      writer.WriteAttributeString(name, value.ToString(CultureInfo.InvariantCulture));
    }

    public static void WriteAttributeString(this XmlWriter writer, string name, Guid value)
    {
      // "N" gives 32 hex digits without hyphens or braces.
      writer.WriteAttributeString(name, value.ToString("N"));
    }

    public static void WriteAttributeString(this XmlWriter writer, string name, double value)
    {
      writer.WriteAttributeString(name, value.ToString(CultureInfo.InvariantCulture));
    }

    public static void WriteAttributeString(this XmlWriter writer, string name, long value)
    {
      writer.WriteAttributeString(name, value.ToString(CultureInfo.InvariantCulture));
    }

    public static void WriteElementString(this XmlWriter writer, string name, BoxPadding value)
    {
      WriteElementString(writer, name, value, BoxPadding.Empty);
    }

    public static void WriteElementString(this XmlWriter writer, string name, Guid value)
    {
      writer.WriteElementString(name, value.ToString("N"));
    }

    public static void WriteElementString(this XmlWriter writer, string name, BoxPadding value, BoxPadding defaultValue)
    {
      // Nothing is written when value equals the default, so AsPadding given the same default
      // restores it from the missing element.
      if (value != defaultValue)
      {
        writer.WriteStartElement(name);
        WriteAttributeString(writer, ElementNames.Left, value.Left);
        WriteAttributeString(writer, ElementNames.Top, value.Top);
        WriteAttributeString(writer, ElementNames.Right, value.Right);
        WriteAttributeString(writer, ElementNames.Bottom, value.Bottom);
        writer.WriteEndElement();
      }
    }

    public static void WriteElementString(this XmlWriter writer, string name, bool value)
    {
      writer.WriteElementString(name, value.ToString().ToLowerInvariant());
    }

    public static void WriteElementString(this XmlWriter writer, string name, int value)
    {
      writer.WriteElementString(name, value.ToString(CultureInfo.InvariantCulture));
    }

    public static void WriteElementString(this XmlWriter writer, string name, byte[] value)
    {
      // Ascii85 is the scheme used when none is given.
      WriteElementString(writer, name, value, XmlEncodingScheme.Ascii85);
    }

    public static void WriteElementString(this XmlWriter writer, string name, byte[] value, XmlEncodingScheme scheme)
    {
      writer.WriteStartElement(name);
      // The scheme attribute is written even for a null or empty array, because
      // ReadEncodedElementString throws without it; such an array leaves the element empty, and it
      // reads back as the default.
      writer.WriteAttributeString(AttributeNames.Scheme, scheme.ToString());

      if (value != null && value.Length > 0)
      {
        switch (scheme)
        {
          case XmlEncodingScheme.Base64:
            writer.WriteValue(Convert.ToBase64String(value));
            break;
          case XmlEncodingScheme.Ascii85:
            // GetString of the Ascii85 encoding turns the bytes into text, the reverse of the
            // reader's GetBytes call.
            writer.WriteValue(Ascii85Encoding.Encoding.GetString(value));
            break;
          default:
            throw new ArgumentOutOfRangeException(nameof(scheme), scheme, null);
        }
      }

      writer.WriteEndElement();
    }

    public static void WriteElementString(this XmlWriter writer, string name, double value)
    {
      writer.WriteElementString(name, value.ToString(CultureInfo.InvariantCulture));
    }

    public static void WriteElementString(this XmlWriter writer, string name, float value)
    {
      writer.WriteElementString(name, value.ToString(CultureInfo.InvariantCulture));
    }

    public static void WriteElementString(this XmlWriter writer, string name, IEnumerable<string> values)
    {
      if (values != null)
      {
        foreach (string value in values)
        {
          // Each non-empty string becomes its own element with the same name; null and empty
          // entries are dropped, so they do not survive a round trip.
          if (!string.IsNullOrEmpty(value))
          {
            writer.WriteElementString(name, value);
          }
        }
      }
    }

    public static void WriteElementString(this XmlWriter writer, string name, Point point)
    {
      writer.WriteStartElement(name);
      WriteAttributeString(writer, AttributeNames.X, point.X);
      WriteAttributeString(writer, AttributeNames.Y, point.Y);
      writer.WriteEndElement();
    }

    public static void WriteElementString(this XmlWriter writer, string name, RectangleF rectangle)
    {
      writer.WriteStartElement(name);
      // The float members widen to the double overload, so they are written with the invariant
      // culture.
      WriteAttributeString(writer, AttributeNames.X, rectangle.X);
      WriteAttributeString(writer, AttributeNames.Y, rectangle.Y);
      WriteAttributeString(writer, AttributeNames.Width, rectangle.Width);
      WriteAttributeString(writer, AttributeNames.Height, rectangle.Height);
      writer.WriteEndElement();
    }

    public static void WriteElementString(this XmlWriter writer, string name, SizeF s)
    {
      writer.WriteStartElement(name);
      WriteAttributeString(writer, AttributeNames.Width, s.Width);
      WriteAttributeString(writer, AttributeNames.Height, s.Height);
      writer.WriteEndElement();
    }

    public static void WriteUnmatchedAttributeString(this XmlWriter writer, string name, string value, string defaultValue)
    {
      // The comparison ignores case, so a value of "Left" against a default of "left" writes
      // nothing.
      if (!defaultValue.Equals(value, StringComparison.OrdinalIgnoreCase))
      {
        writer.WriteAttributeString(name, value);
      }
    }

    public static void WriteUnmatchedAttributeString(this XmlWriter writer, string name, object value, object defaultValue)
    {
      // Nothing is written when either argument is null; otherwise both are compared by their
      // ToString text.
      if (value != null && defaultValue != null)
      {
        WriteUnmatchedAttributeString(writer, name, value.ToString(), defaultValue.ToString());
      }
    }

    #endregion
  }
}
