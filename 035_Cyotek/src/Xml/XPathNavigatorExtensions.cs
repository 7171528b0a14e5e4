using System;
using System.Globalization;
using System.Xml;
using System.Xml.XPath;

namespace Cyotek.Xml
{
  /// <summary>
  /// Navigator-based readers: a null navigator gives the default, but a present node's value is
  /// always used, even when empty.
  /// </summary>
  public static class XPathNavigatorExtensions
  {
    #region Static Methods

    /// <summary>
    /// Extracts the value of the current element or attribute as a <see cref="T:System.Boolean"/> value, using <see langword="false" /> as the default value if the node does not exist.
    /// </summary>
    /// <param name="xmlNode">The XML node to extract the value from.</param>
    /// <returns>
    /// If found, the element or attribute's value; otherwise <see langword="false"/>.
    /// </returns>
    public static bool AsBoolean(this XPathNavigator xmlNode)
    {
      return AsBoolean(xmlNode, false);
    }

    /// <summary>
    /// Extracts the value of the current element or attribute as a <see cref="T:System.Boolean"/> value, returning <paramref name="defaultValue"/> if the node does not exist.
    /// </summary>
    /// <param name="xmlNode">The XML node to extract the value from.</param>
    /// <param name="defaultValue">The default value to use if the node does not exist.</param>
    /// <returns>
    /// If found, the element or attribute's value; otherwise the specified default value.
    /// </returns>
    public static bool AsBoolean(this XPathNavigator xmlNode, bool defaultValue)
    {
      object value;
      bool result;

      value = GetValue(xmlNode, defaultValue);
      // An existing node with empty text makes Convert.ToBoolean throw instead of using the
      // default.
      result = Convert.ToBoolean(value);

      return result;
    }

    /// <summary>
    /// Extracts the value of the current element or attribute as a <see cref="T:System.Nullable`DateTime"/> value, using <see langword="null" /> as the default value if the node does not exist.
    /// </summary>
    /// <param name="xmlNode">The XML node to extract the value from.</param>
    /// <returns>If found, the element or attribute's value; otherwise <see langword="null"/>.
    /// </returns>
    public static DateTime? AsDate(this XPathNavigator xmlNode)
    {
      return AsDate(xmlNode, null);
    }

    /// <summary>
    /// Extracts the value of the current element or attribute as a <see cref="T:System.Nullable`DateTime"/> value, returning <paramref name="defaultValue"/> if the node does not exist.
    /// </summary>
    /// <param name="xmlNode">The XML node to extract the value from.</param>
    /// <param name="defaultValue">The default value to use if the node does not exist.</param>
    /// <returns>
    ///   If found, the element or attribute's value; otherwise the specified default value.
    /// </returns>
    public static DateTime? AsDate(this XPathNavigator xmlNode, DateTime? defaultValue)
    {
      return Conversion.ToUtcDate(AsString(xmlNode), defaultValue);
    }

    /// <summary>
    /// Extracts the value of the current element or attribute as a <see cref="float"/> value, using <see langword="0.0f" /> as the default value if the node does not exist.
    /// </summary>
    /// <param name="xmlNode">The XML node to extract the value from.</param>
    /// <returns>
    ///   If found, the element or attribute's value; otherwise <see langword="0.0f"/>.
    /// </returns>
    public static float AsFloat(this XPathNavigator xmlNode)
    {
      return AsFloat(xmlNode, 0f);
    }

    /// <summary>
    /// Extracts the value of the current element or attribute as a <see cref="float"/> value, returning <paramref name="defaultValue"/> if the node does not exist.
    /// </summary>
    /// <param name="xmlNode">The XML node to extract the value from.</param>
    /// <param name="defaultValue">The default value to use if the node does not exist.</param>
    /// <returns>
    ///   If found, the element or attribute's value; otherwise the specified default value.
    /// </returns>
    public static float AsFloat(this XPathNavigator xmlNode, float defaultValue)
    {
      object value;
      float result;

      value = GetValue(xmlNode, defaultValue);
      // A present but empty node makes the parse throw; the invariant culture keeps "1.5" locale
      // independent.
      result = float.Parse(value.ToString(), CultureInfo.InvariantCulture);

      return result;
    }

    /// <summary>
    /// Extracts the value of the current element or attribute as a <see cref="Guid"/> value, using <see cref="Guid.Empty"/> as the default value if the node does not exist.
    /// </summary>
    /// <param name="xmlNode">The XML node to extract the value from.</param>
    /// <returns>
    ///   If found, the element or attribute's value; otherwise <see cref="Guid.Empty"/>.
    /// </returns>
    public static Guid AsGuid(this XPathNavigator xmlNode)
    {
      string value;
      Guid result;

      // The empty default gives Guid.Empty when the navigator is null; empty node text does the
      // same.
      value = GetValue(xmlNode, string.Empty).ToString();
      result = !string.IsNullOrEmpty(value) ? new Guid(value) : Guid.Empty;

      return result;
    }

    /// <summary>
    /// Extracts the value of the current element or attribute as an <see cref="int"/> value, using <c>0</c> as the default value if the node does not exist.
    /// </summary>
    /// <param name="xmlNode">The XML node to extract the value from.</param>
    /// <returns>
    ///   If found, the element or attribute's value; otherwise <c>0</c>.
    /// </returns>
    public static int AsInteger(this XPathNavigator xmlNode)
    {
      return AsInteger(xmlNode, 0);
    }

    /// <summary>
    /// Extracts the value of the current element or attribute as an <see cref="int"/> value, returning <paramref name="defaultValue"/> if the node does not exist.
    /// </summary>
    /// <param name="xmlNode">The XML node to extract the value from.</param>
    /// <param name="defaultValue">The default value to use if the node does not exist.</param>
    /// <returns>
    ///   If found, the element or attribute's value; otherwise the specified default value.
    /// </returns>
    public static int AsInteger(this XPathNavigator xmlNode, int defaultValue)
    {
      object value;
      int result;

      value = GetValue(xmlNode, defaultValue);
      // Empty node text makes Convert.ToInt32 throw, because only a null navigator falls back to
      // the default.
      result = Convert.ToInt32(value);

      return result;
    }

    /// <summary>
    /// Extracts the value of the current element or attribute as a <see cref="T:System.String"/> value, using <see cref="F:System.String.Empty" /> as the default value if the node does not exist.
    /// </summary>
    /// <param name="xmlNode">The XML node to extract the value from.</param>
    /// <returns>If found, the element or attribute's value; otherwise <see cref="F:System.String.Empty"/>.
    /// </returns>
    public static string AsString(this XPathNavigator xmlNode)
    {
      return AsString(xmlNode, string.Empty);
    }

    /// <summary>
    /// Extracts the value of the current element or attribute as a <see cref="T:System.String"/> value, returning <paramref name="defaultValue"/> if the node does not exist.
    /// </summary>
    /// <param name="xmlNode">The XML node to extract the value from.</param>
    /// <param name="defaultValue">The default value to use if the node does not exist.</param>
    /// <returns>
    ///   If found, the element or attribute's value; otherwise the specified default value.
    /// </returns>
    public static string AsString(this XPathNavigator xmlNode, string defaultValue)
    {
      object value;
      string result;

      value = GetValue(xmlNode, defaultValue);
      result = Convert.ToString(value);

      return result;
    }

    /// <summary>
    /// Unlike the XmlNode version, empty values are returned as they are; only a null navigator
    /// uses the default.
    /// </summary>
    private static object GetValue(this XPathNavigator navigator, object defaultValue)
    {
      object result;

      if (navigator != null)
      {
        // Value is the concatenated text of the node and all its descendants.
        result = navigator.Value;
      }
      else
      {
        result = defaultValue;
      }

      return result;
    }

    #endregion
  }
}
