/*
 * Reads typed values from DOM nodes and edits nodes in place. Single-value readers such as
 * AsInteger or AsEnum pull text through the private GetValue, which picks an attribute's, text
 * node's or element's text and falls back to the caller's default when there is none. The
 * Attribute* readers look up a named attribute first and convert it only when it exists. Composite
 * readers (AsPadding, AsPoint, AsRectangle, AsSize) build structures from integer attributes whose
 * names match those XmlWriterExtensions writes. ReadEncodedElementString reverses the writer's
 * scheme-tagged byte element, while Rename and ToIndentedString rebuild or serialize a document.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;
using Cyotek.IO;
using Cyotek.Text;

namespace Cyotek.Xml
{
  /// <summary>
  /// Extends the <see cref="XmlNode"/> class to add support for simple datatype reading and writing.
  /// </summary>
  public static class XmlNodeExtensions
  {
    #region Static Methods

    public static XmlAttribute AddAttribute(this XmlNode node, string attributeName, string value)
    {
      XmlAttribute attribute;

      // The attribute is created through the node's owner document because a node can only hold
      // attributes from its own document; appending replaces any existing attribute of the same
      // name.
      attribute = node.OwnerDocument.CreateAttribute(attributeName);
      attribute.Value = value;

      node.Attributes.Append(attribute);

      return attribute;
    }

    public static bool AsBoolean(this XmlNode xmlNode)
    {
      return AsBoolean(xmlNode, false);
    }

    public static bool AsBoolean(this XmlNode xmlNode, bool defaultValue)
    {
      object value;
      bool result;

      value = GetValue(xmlNode, defaultValue);
      // Convert.ToBoolean passes a boxed bool default through unchanged and parses text as "true"
      // or "false" in any case, so "True" works but "1" throws FormatException.
      result = Convert.ToBoolean(value);

      return result;
    }

    public static DateTime? AsDate(this XmlNode xmlNode)
    {
      return AsDate(xmlNode, null);
    }

    public static DateTime? AsDate(this XmlNode xmlNode, DateTime? defaultValue)
    {
      return Conversion.ToUtcDate(AsString(xmlNode), defaultValue);
    }

    public static decimal AsDecimal(this XmlNode xmlNode)
    {
      return AsDecimal(xmlNode, 0m);
    }

    public static decimal AsDecimal(this XmlNode xmlNode, decimal defaultValue)
    {
      object value;
      decimal result;

      value = GetValue(xmlNode, defaultValue);
      // A boxed default is turned back into text before parsing; found text is always read with
      // the invariant culture, so "2.5" means two and a half whatever the current culture.
      result = decimal.Parse(value.ToString(), CultureInfo.InvariantCulture);

      return result;
    }

    public static T AsEnum<T>(this XmlNode xmlNode, T defaultValue)
      where T : struct
    {
      T result;
      string value;

      // The default passed here is null, so value is either found text or null, and both null and
      // empty fall through to defaultValue.
      value = (string)GetValue(xmlNode, null);

      if (!string.IsNullOrEmpty(value))
      {
        // Parsing ignores case and accepts member names or numeric text; an unknown name throws
        // ArgumentException.
        result = (T)Enum.Parse(typeof(T), value, true);
      }
      else
      {
        result = defaultValue;
      }

      return result;
    }

    public static float AsFloat(this XmlNode xmlNode)
    {
      return AsFloat(xmlNode, 0);
    }

    public static float AsFloat(this XmlNode xmlNode, float defaultValue)
    {
      object value;
      float result;

      value = GetValue(xmlNode, defaultValue);
      result = float.Parse(value.ToString(), CultureInfo.InvariantCulture);

      return result;
    }

    public static Guid AsGuid(this XmlNode xmlNode)
    {
      string value;
      Guid result;

      // Missing nodes and empty attributes both give null here, which maps to Guid.Empty;
      // Guid.Parse accepts the 32-digit "N" form the writer produces as well as hyphenated forms.
      value = GetValue(xmlNode, null) as string;
      result = string.IsNullOrEmpty(value) ? Guid.Empty : Guid.Parse(value);

      return result;
    }

    public static int AsInteger(this XmlNode xmlNode)
    {
      return AsInteger(xmlNode, 0);
    }

    public static int AsInteger(this XmlNode xmlNode, int defaultValue)
    {
      object value;
      int result;

      value = GetValue(xmlNode, defaultValue);
      // A boxed int default is returned as is, while found text is parsed with the current
      // culture.
      result = Convert.ToInt32(value);

      return result;
    }

    public static BoxPadding AsPadding(this XmlNode xmlNode)
    {
      return AsPadding(xmlNode, BoxPadding.Empty);
    }

    public static BoxPadding AsPadding(this XmlNode xmlNode, BoxPadding defaultValue)
    {
      BoxPadding padding;

      // Each side is read from its own attribute and falls back to the matching side of
      // defaultValue. For example, an element carrying only Left="4" over an empty default yields
      // Left 4 and the other three 0. A null node yields defaultValue whole.
      padding = new BoxPadding
      {
        Left = AttributeAsInteger(xmlNode, ElementNames.Left, defaultValue.Left),
        Top = AttributeAsInteger(xmlNode, ElementNames.Top, defaultValue.Top),
        Right = AttributeAsInteger(xmlNode, ElementNames.Right, defaultValue.Right),
        Bottom = AttributeAsInteger(xmlNode, ElementNames.Bottom, defaultValue.Bottom)
      };

      return padding;
    }

    public static Point AsPoint(this XmlNode xmlNode)
    {
      return AsPoint(xmlNode, Point.Empty);
    }

    public static Point AsPoint(this XmlNode xmlNode, Point defaultValue)
    {
      Point value;

      // Only a null node returns defaultValue; a node missing X or Y gets 0 for that coordinate,
      // not the default's.
      if (xmlNode != null)
      {
        value = new Point(AttributeAsInteger(xmlNode, AttributeNames.X), AttributeAsInteger(xmlNode, AttributeNames.Y));
      }
      else
      {
        value = defaultValue;
      }

      return value;
    }

    public static Rectangle AsRectangle(this XmlNode xmlNode)
    {
      return AsRectangle(xmlNode, Rectangle.Empty);
    }

    public static Rectangle AsRectangle(this XmlNode xmlNode, Rectangle defaultValue)
    {
      Rectangle value;

      // Only element nodes have an attribute collection; once past this check, any missing X, Y,
      // Width or Height becomes 0 rather than the default's value.
      if (xmlNode?.Attributes != null)
      {
        value = new Rectangle(AttributeAsInteger(xmlNode, AttributeNames.X), AttributeAsInteger(xmlNode, AttributeNames.Y), AttributeAsInteger(xmlNode, AttributeNames.Width), AttributeAsInteger(xmlNode, AttributeNames.Height));
      }
      else
      {
        value = defaultValue;
      }

      return value;
    }

    public static Size AsSize(this XmlNode xmlNode)
    {
      return AsSize(xmlNode, Size.Empty);
    }

    public static Size AsSize(this XmlNode xmlNode, Size defaultValue)
    {
      Size value;

      if (xmlNode?.Attributes != null)
      {
        XmlNode width, height;

        // Width and Height win, and DesignWidth and DesignHeight are fallbacks, so an element with
        // only DesignWidth="640" gets width 640. AsInteger on a null item returns 0, and an empty
        // attribute also gives 0 because GetValue ignores empty attribute values.
        width = xmlNode.Attributes.GetNamedItem(AttributeNames.Width) ?? xmlNode.Attributes.GetNamedItem(AttributeNames.DesignWidth);
        height = xmlNode.Attributes.GetNamedItem(AttributeNames.Height) ?? xmlNode.Attributes.GetNamedItem(AttributeNames.DesignHeight);

        value = new Size(AsInteger(width), AsInteger(height));
      }
      else
      {
        value = defaultValue;
      }

      return value;
    }

    public static string AsString(this XmlNode xmlNode)
    {
      return AsString(xmlNode, null);
    }

    public static string AsString(this XmlNode xmlNode, string defaultValue)
    {
      object value;
      string result;

      value = GetValue(xmlNode, defaultValue);
      // Convert.ToString maps a null object to an empty string, so when neither the node nor
      // defaultValue supplies text the result is "" rather than null.
      result = Convert.ToString(value);

      return result;
    }

    public static bool AttributeAsBoolean(this XmlNode xmlNode, string attributeName)
    {
      return AttributeAsBoolean(xmlNode, attributeName, false);
    }

    public static bool AttributeAsBoolean(this XmlNode xmlNode, string attributeName, bool defaultValue)
    {
      bool result;

      // The default stands unless the attribute exists; a present attribute is converted as is, so
      // even an empty value goes to Convert.ToBoolean instead of falling back.
      result = defaultValue;

      if (xmlNode != null)
      {
        XmlNode element;

        element = xmlNode.Attributes.GetNamedItem(attributeName);

        if (element != null)
        {
          result = Convert.ToBoolean(element.Value);
        }
      }

      return result;
    }

    public static DateTime? AttributeAsDate(this XmlNode xmlNode, string attributeName)
    {
      return AttributeAsDate(xmlNode, attributeName, null);
    }

    public static DateTime? AttributeAsDate(this XmlNode xmlNode, string attributeName, DateTime? defaultValue)
    {
      DateTime? result;

      result = defaultValue;

      if (xmlNode?.Attributes != null)
      {
        XmlNode element;

        element = xmlNode.Attributes.GetNamedItem(attributeName);

        if (element != null)
        {
          // The attribute goes through AsDate without defaultValue, so defaultValue applies only
          // when the attribute is absent; a present attribute's text reaches Conversion.ToUtcDate
          // with a null default.
          result = AsDate(element);
        }
      }

      return result;
    }

    public static double AttributeAsDouble(this XmlNode xmlNode, string attributeName)
    {
      return AttributeAsDouble(xmlNode, attributeName, 0d);
    }

    public static double AttributeAsDouble(this XmlNode xmlNode, string attributeName, double defaultValue)
    {
      double result;

      result = defaultValue;

      if (xmlNode != null)
      {
        XmlNode element;

        element = xmlNode.Attributes.GetNamedItem(attributeName);

        if (element != null)
        {
          // Invariant parsing matches the invariant text the writer emits for doubles.
          result = double.Parse(element.Value, CultureInfo.InvariantCulture);
        }
      }

      return result;
    }

    public static T AttributeAsEnum<T>(this XmlNode xmlNode, string attributeName)
      where T : struct
    {
      return AttributeAsEnum(xmlNode, attributeName, default(T));
    }

    public static T AttributeAsEnum<T>(this XmlNode xmlNode, string attributeName, T defaultValue)
      where T : struct
    {
      T result;

      result = defaultValue;

      if (xmlNode != null)
      {
        XmlNode element;

        element = xmlNode.Attributes.GetNamedItem(attributeName);

        if (element != null)
        {
          // Case-insensitive like AsEnum, but an empty attribute value is not treated as missing
          // here.
          result = (T)Enum.Parse(typeof(T), element.Value, true);
        }
      }

      return result;
    }

    public static float AttributeAsFloat(this XmlNode xmlNode, string attributeName)
    {
      return AttributeAsFloat(xmlNode, attributeName, 0f);
    }

    public static float AttributeAsFloat(this XmlNode xmlNode, string attributeName, float defaultValue)
    {
      float result;

      result = defaultValue;

      if (xmlNode != null)
      {
        XmlNode element;

        element = xmlNode.Attributes.GetNamedItem(attributeName);

        if (element != null)
        {
          result = float.Parse(element.Value, CultureInfo.InvariantCulture);
        }
      }

      return result;
    }

    public static Guid AttributeAsGuid(this XmlNode xmlNode, string attributeName)
    {
      return AttributeAsGuid(xmlNode, attributeName, Guid.Empty);
    }

    public static Guid AttributeAsGuid(this XmlNode xmlNode, string attributeName, Guid defaultValue)
    {
      Guid result;

      result = defaultValue;

      if (xmlNode != null)
      {
        XmlNode element;

        element = xmlNode.Attributes?.GetNamedItem(attributeName);

        if (element != null)
        {
          // This constructor accepts the "N" form written by XmlWriterExtensions.
          result = new Guid(element.Value);
        }
      }

      return result;
    }

    public static int AttributeAsInteger(this XmlNode xmlNode, string attributeName)
    {
      return AttributeAsInteger(xmlNode, attributeName, 0);
    }

    public static int AttributeAsInteger(this XmlNode xmlNode, string attributeName, int defaultValue)
    {
      int value;

      value = defaultValue;

      if (xmlNode != null)
      {
        XmlNode element;

        element = xmlNode.Attributes.GetNamedItem(attributeName);

        if (element != null)
        {
          // Parses with the current culture; AsPadding, AsPoint and AsRectangle rely on this
          // method for every coordinate.
          value = Convert.ToInt32(element.Value);
        }
      }

      return value;
    }

    public static string AttributeAsString(this XmlNode xmlNode, string attributeName)
    {
      return AttributeAsString(xmlNode, attributeName, null);
    }

    public static string AttributeAsString(this XmlNode xmlNode, string attributeName, string defaultValue)
    {
      string result;

      result = defaultValue;

      if (xmlNode != null)
      {
        XmlNode element;

        element = xmlNode.Attributes?.GetNamedItem(attributeName);

        // An empty attribute counts as missing and returns defaultValue.
        if (element != null && element.Value.Length > 0)
        {
          result = element.Value;
        }
      }

      return result;
    }

    public static TimeSpan AttributeAsTimeSpan(this XmlNode xmlNode, string attributeName)
    {
      return AttributeAsTimeSpan(xmlNode, attributeName, TimeSpan.Zero);
    }

    public static TimeSpan AttributeAsTimeSpan(this XmlNode xmlNode, string attributeName, TimeSpan defaultValue)
    {
      TimeSpan value;

      value = defaultValue;

      if (xmlNode != null)
      {
        XmlNode node;

        node = xmlNode.Attributes.GetNamedItem(attributeName);

        if (node != null)
        {
          // A failed TryParse sets value to TimeSpan.Zero, so malformed text yields Zero rather
          // than defaultValue; the constant format the writer emits, such as "01:30:00", parses
          // back.
          TimeSpan.TryParse(node.Value, out value);
        }
      }

      return value;
    }

    public static string ReadElementString(this XmlNode xmlNode, string name)
    {
      return ReadElementString(xmlNode, name, null);
    }

    /// <summary>
    /// Reads the named element using the specified node as the parent. If the element does not exist, returns
    /// the specified default value.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="defaultValue">The default value.</param>
    public static string ReadElementString(this XmlNode xmlNode, string name, string defaultValue)
    {
      string result;

      result = null;

      if (xmlNode != null)
      {
        // SelectSingleNode takes an XPath expression relative to xmlNode. When it finds nothing,
        // AsString falls back to defaultValue, and a null defaultValue becomes "". Only a null
        // xmlNode returns null.
        result = xmlNode.SelectSingleNode(name).AsString(defaultValue);
      }

      return result;
    }

    public static byte[] ReadEncodedElementString(this XmlNode xmlNode, string name)
    {
      return ReadEncodedElementString(xmlNode, name, Collections.EmptyArray<byte>.Empty);
    }

    public static byte[] ReadEncodedElementString(this XmlNode xmlNode, string name, byte[] defaultValue)
    {
      XmlNode element;
      byte[] result;

      element = xmlNode?.SelectSingleNode(name);

      if (element != null)
      {
        XmlEncodingScheme scheme;
        string schemeName;

        // A missing scheme attribute gives null, which TryParse rejects, so an element without a
        // recognised scheme throws InvalidDataException.
        schemeName = element.AttributeAsString(AttributeNames.Scheme);

        if (!Enum.TryParse(schemeName, true, out scheme))
        {
          throw new InvalidDataException(string.Format(Resources.XmlNodeExtensions_ReadEncodedString_UnknownSchemeError, schemeName));
        }

        string value;

        value = element.InnerText;

        if (!string.IsNullOrEmpty(value))
        {
          // Numeric scheme text passes TryParse even when no member has that value, and then lands
          // in the default case.
          switch (scheme)
          {
            case XmlEncodingScheme.Base64:
              result = Convert.FromBase64String(value);
              break;
            case XmlEncodingScheme.Ascii85:
              // GetBytes of the Ascii85 encoding turns the text back into bytes, the counterpart
              // of the GetString call the writer uses to encode.
              result = Ascii85Encoding.Encoding.GetBytes(value);
              break;
            default:
              throw new ArgumentOutOfRangeException();
          }
        }
        else
        {
          // An element with no text, as the writer produces for a null or empty array, returns
          // defaultValue.
          result = defaultValue;
        }
      }
      else
      {
        result = defaultValue;
      }

      return result;
    }

    public static XmlNode Rename(this XmlNode node, string qualifiedName)
    {
      return Rename(node, string.Empty, qualifiedName);
    }

    public static XmlNode Rename(this XmlNode node, string namespaceURI, string qualifiedName)
    {
      XmlNode result;

      if (node.NodeType == XmlNodeType.Element)
      {
        XmlElement oldElement;
        XmlElement newElement;
        XmlDocument doc;

        oldElement = (XmlElement)node;
        doc = node.OwnerDocument;

        // The single-argument overload passes string.Empty, so the new element has no namespace
        // even if the old one had one.
        newElement = doc.CreateElement(qualifiedName, namespaceURI);

        while (oldElement.HasAttributes)
        {
          // Each pass removes the first attribute from the old element before setting it on the
          // new one, since an attribute cannot belong to two elements; the removal also shrinks
          // the collection so the loop ends.
          newElement.SetAttributeNode(oldElement.RemoveAttributeNode(oldElement.Attributes[0]));
        }

        while (oldElement.HasChildNodes)
        {
          // AppendChild moves the node out of the old element, so FirstChild advances each pass
          // until no children remain.
          newElement.AppendChild(oldElement.FirstChild);
        }

        // A detached element has no parent, and the renamed element is then returned unattached;
        // either way the old element is left empty.
        oldElement.ParentNode?.ReplaceChild(newElement, oldElement);
        result = newElement;
      }
      else
      {
        // Non-element nodes are not renamed, and the caller gets null.
        result = null;
      }

      return result;
    }

    public static string ToIndentedString(this XmlDocument document)
    {
      StringBuilder result;

      result = new StringBuilder();
      using (TextWriter writer1 = new UTF8StringWriter(result))
      {
        // The XmlWriter is disposed before the outer writer and before the builder is read, so its
        // buffered output has been flushed into result.
        using (XmlWriter writer2 = CyotekXml.CreateXmlWriter(writer1))
        {
          document.Save(writer2);
        }
      }

      return result.ToString();
    }

    /// <summary>
    /// Returns the value of the specified node, or the specified default value if null
    /// </summary>
    /// <param name="node">The node to return the value from.</param>
    /// <param name="defaultValue">The value to return if the node has no value.</param>
    private static object GetValue(this XmlNode node, object defaultValue)
    {
      object result;

      result = defaultValue;

      if (node != null)
      {
        switch (node.NodeType)
        {
          case XmlNodeType.Attribute:
            // An attribute with an empty value counts as missing and keeps the default.
            if (!string.IsNullOrEmpty(node.Value))
            {
              result = node.Value;
            }
            break;
          case XmlNodeType.Text:
            // Text nodes return their value even when it is empty.
            result = node.Value;
            break;
          default:
            // For elements, a leading text child is taken alone, so content of text, then a child
            // element, then more text yields only the first text. Otherwise non-empty InnerText,
            // such as CDATA or text nested in children, is used, and an element with no text keeps
            // the default.
            if (node.FirstChild?.NodeType == XmlNodeType.Text)
            {
              result = node.FirstChild.Value;
            }
            else if (!string.IsNullOrEmpty(node.InnerText))
            {
              result = node.InnerText;
            }
            break;
        }
      }

      return result;
    }

    #endregion
  }
}
