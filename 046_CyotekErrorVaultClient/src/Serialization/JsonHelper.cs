/*
 * Converts the data contracts to and from JSON with DataContractJsonSerializer. Read and Write
 * both get their serializer from CreateSerializer, so dates are written and parsed in the same
 * round-trip "o" form.
 */
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;

namespace Cyotek.ErrorVault.Client.Serialization
{
  /// <summary>
  /// Reads and writes the data contracts as JSON with ISO 8601 dates.
  /// </summary>
  internal static class JsonHelper
  {
    #region Methods

    public static T Read<T>(Stream stream)
    {
      return (T)CreateSerializer(typeof(T)).ReadObject(stream);
    }

    public static string Write(object value, bool indent)
    {
      using (MemoryStream stream = new MemoryStream())
      {
        // The writer does not own the stream, and it is disposed before ToArray, so all the JSON
        // is flushed into the buffer before the text is taken.
        using (XmlDictionaryWriter writer = JsonReaderWriterFactory.CreateJsonWriter(stream, Encoding.UTF8, false, indent))
        {
          CreateSerializer(value.GetType()).WriteObject(writer, value);
        }

        return Encoding.UTF8.GetString(stream.ToArray());
      }
    }

    private static DataContractJsonSerializer CreateSerializer(System.Type type)
    {
      return new DataContractJsonSerializer(type, new DataContractJsonSerializerSettings
      {
        DateTimeFormat = new DateTimeFormat("o")
      });
    }

    #endregion
  }
}
