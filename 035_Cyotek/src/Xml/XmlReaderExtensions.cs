/*
 * Reads typed values from the attributes of the node an XmlReader is positioned on. Each
 * Attribute* method fetches the text with GetAttribute and converts it only when the attribute
 * exists, otherwise returning the caller's default. The ReadElementContentAs* methods walk the
 * attributes with MoveToNextAttribute to build a Point or Size.
 */
using System;
using System.Drawing;
using System.Xml;

namespace Cyotek.Xml
{
  /// <summary>
  /// Extends the <see cref="XmlReader"/> class to add support for simple datatype reading and writing.
  /// </summary>
  public static class XmlReaderExtensions
  {
    #region Static Methods

    public static bool AttributeAsBoolean(this XmlReader reader, string attributeName)
    {
      return AttributeAsBoolean(reader, attributeName, false);
    }

    public static bool AttributeAsBoolean(this XmlReader reader, string attributeName, bool defaultValue)
    {
      bool result;

      result = defaultValue;

      if (reader != null)
      {
        string element;

        // GetAttribute returns null for a missing attribute, and that is the only case that keeps
        // the default.
        element = reader.GetAttribute(attributeName);

        if (element != null)
        {
          result = Convert.ToBoolean(element);
        }
      }

      return result;
    }

    public static DateTime? AttributeAsDate(this XmlReader reader, string attributeName)
    {
      return AttributeAsDate(reader, attributeName, null);
    }

    public static DateTime? AttributeAsDate(this XmlReader reader, string attributeName, DateTime? defaultValue)
    {
      // A missing attribute reaches Conversion.ToUtcDate as an empty string, since
      // AttributeAsString defaults to string.Empty here.
      return Conversion.ToUtcDate(AttributeAsString(reader, attributeName), defaultValue);
    }

    public static int AttributeAsInt32(this XmlReader reader, string attributeName)
    {
      return AttributeAsInt32(reader, attributeName, 0);
    }

    public static int AttributeAsInt32(this XmlReader reader, string attributeName, int defaultValue)
    {
      int value;

      value = defaultValue;

      if (reader != null)
      {
        string attribute;

        attribute = reader.GetAttribute(attributeName);

        if (attribute != null)
        {
          value = Convert.ToInt32(attribute);
        }
      }

      return value;
    }

    public static string AttributeAsString(this XmlReader reader, string attributeName)
    {
      return AttributeAsString(reader, attributeName, string.Empty);
    }

    public static string AttributeAsString(this XmlReader reader, string attributeName, string defaultValue)
    {
      string result;

      result = defaultValue;

      if (reader != null)
      {
        string attribute;

        attribute = reader.GetAttribute(attributeName);

        // An empty attribute is returned as an empty string, unlike the XmlNode version, which
        // treats it as missing.
        if (attribute != null)
        {
          result = attribute;
        }
      }

      return result;
    }

    public static TimeSpan AttributeAsTimeSpan(this XmlReader reader, string attributeName)
    {
      return AttributeAsTimeSpan(reader, attributeName, TimeSpan.Zero);
    }

    public static TimeSpan AttributeAsTimeSpan(this XmlReader reader, string attributeName, TimeSpan defaultValue)
    {
      TimeSpan value;

      value = defaultValue;

      if (reader != null)
      {
        string attribute;

        attribute = reader.GetAttribute(attributeName);

        if (attribute != null)
        {
          // A failed TryParse sets value to TimeSpan.Zero, replacing defaultValue.
          TimeSpan.TryParse(attribute, out value);
        }
      }

      return value;
    }

    public static Point ReadElementContentAsPoint(this XmlReader reader)
    {
      int x, y;

      x = 0;
      y = 0;

      // The walk starts after the current attribute if the reader is already on one. Afterwards
      // the reader stays on the last attribute, not the element, so callers may need
      // MoveToElement.
      while (reader.MoveToNextAttribute())
      {
        // Names are matched exactly against reader.Name, so prefixed or differently cased
        // attributes are ignored, and missing or empty ones leave 0.
        switch (reader.Name)
        {
          case AttributeNames.X:
            if (!string.IsNullOrEmpty(reader.Value))
            {
              x = Convert.ToInt32(reader.Value);
            }
            break;
          case AttributeNames.Y:
            if (!string.IsNullOrEmpty(reader.Value))
            {
              y = Convert.ToInt32(reader.Value);
            }
            break;
        }
      }

      return new Point(x, y);
    }

    public static Size ReadElementContentAsSize(this XmlReader reader)
    {
      int width, height;

      width = 0;
      height = 0;

      // Same walk as the Point reader; DesignWidth and DesignHeight, which AsSize on XmlNode
      // accepts, are not read here.
      while (reader.MoveToNextAttribute())
      {
        switch (reader.Name)
        {
          case AttributeNames.Width:
            if (!string.IsNullOrEmpty(reader.Value))
            {
              width = Convert.ToInt32(reader.Value);
            }
            break;
          case AttributeNames.Height:
            if (!string.IsNullOrEmpty(reader.Value))
            {
              height = Convert.ToInt32(reader.Value);
            }
            break;
        }
      }

      return new Size(width, height);
    }

    #endregion
  }
}
