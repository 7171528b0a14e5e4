using System.IO;
using System.Text;
using System.Xml;

namespace Cyotek.Xml
{
  /// <summary>
  /// Provides access XML reader and writers.
  /// </summary>
  public static class CyotekXml
  {
    #region Static Methods

    /// <summary>
    /// Creates the XML writer for the specified stream.
    /// </summary>
    /// <param name="output">The stream the XML will be written to.</param>
    /// <returns>An XmlWriter.</returns>
    /// <remarks>This method applies default options such as UTF8 encoding and indenting.</remarks>
    /// <seealso cref="System.Xml.XmlWriter.Create(Stream)"/>
    public static XmlWriter CreateXmlWriter(Stream output)
    {
      return XmlWriter.Create(output, CyotekXml.CreateXmlWriterSettings());
    }

    /// <summary>
    /// Creates the XML writer for the specified string builder.
    /// </summary>
    /// <param name="output">The StringBuilder the XML will be written to.</param>
    /// <returns>An XmlWriter.</returns>
    /// <remarks>This method applies default options such as UTF8 encoding and indenting.</remarks>
    /// <seealso cref="System.Xml.XmlWriter.Create(StringBuilder)"/>
    public static XmlWriter CreateXmlWriter(StringBuilder output)
    {
      return XmlWriter.Create(output, CyotekXml.CreateXmlWriterSettings());
    }

    /// <summary>
    /// Creates the XML writer for the specified text writer.
    /// </summary>
    /// <param name="output">The TextWriter the XML will be written to.</param>
    /// <returns>An XmlWriter.</returns>
    /// <remarks>This method applies default options such as UTF8 encoding and indenting.</remarks>
    /// <seealso cref="System.Xml.XmlWriter.Create(TextWriter)"/>
    public static XmlWriter CreateXmlWriter(TextWriter output)
    {
      return XmlWriter.Create(output, CyotekXml.CreateXmlWriterSettings());
    }

    /// <summary>
    /// Creates the necessary settings for use with an XML writer.
    /// </summary>
    /// <returns>An XmlWriterSettings instance.</returns>
    /// <remarks>This method applies default options such as UTF8 encoding and indenting.</remarks>
    public static XmlWriterSettings CreateXmlWriterSettings()
    {
      // Indented UTF-8 output. When writing to a StringBuilder or TextWriter, the target's own
      // encoding takes precedence over this setting.
      return new XmlWriterSettings
      {
        Indent = true,
        Encoding = Encoding.UTF8
      };
    }
    #endregion
  }
}
