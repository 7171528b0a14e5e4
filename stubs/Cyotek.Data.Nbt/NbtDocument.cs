// Stand-in for the Cyotek.Data.Nbt library, written from its callers.

using System;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Xml.Linq;
using Cyotek.Data.Nbt.Serialization;

namespace Cyotek.Data.Nbt
{
  /// <summary>
  /// A document holding one root compound, saved as binary NBT or as XML where each tag is an element
  /// named after its type, with a name attribute (and listType for lists) and its value as text.
  /// Loading detects the form, and also reads gzip-compressed binary files.
  /// </summary>
  public sealed class NbtDocument
  {
    #region Constants

    private const string ListTypeAttribute = "listType";

    private const string NameAttribute = "name";

    #endregion

    #region Constructors

    public NbtDocument()
    {
      this.DocumentRoot = new TagCompound();
    }

    #endregion

    #region Properties

    public TagCompound DocumentRoot { get; set; }

    public NbtFormat Format { get; set; }

    #endregion

    #region Static Methods

    /// <summary>Returns the name of the root compound, or null when the file is not an NBT document.</summary>
    public static string GetDocumentName(string fileName)
    {
      try
      {
        using (Stream stream = File.OpenRead(fileName))
        {
          Stream source;
          bool xml;

          source = Open(stream, out xml);

          if (xml)
          {
            using (XmlReader reader = XmlReader.Create(source))
            {
              reader.MoveToContent();

              return reader.LocalName == TagType.Compound.ToString() ? reader.GetAttribute(NameAttribute) ?? string.Empty : null;
            }
          }

          BinaryTagReader binaryReader = new BinaryTagReader(source);

          return binaryReader.ReadTagType() == TagType.Compound ? binaryReader.ReadTagName() : null;
        }
      }
      catch (Exception ex) when (ex is IOException || ex is InvalidDataException || ex is XmlException || ex is UnauthorizedAccessException)
      {
        return null;
      }
    }

    public static bool IsNbtDocument(string fileName)
    {
      return GetDocumentName(fileName) != null;
    }

    public static NbtDocument LoadDocument(string fileName)
    {
      using (Stream stream = File.OpenRead(fileName))
      {
        return LoadDocument(stream);
      }
    }

    public static NbtDocument LoadDocument(Stream stream)
    {
      NbtDocument document;
      bool xml;

      document = new NbtDocument();
      stream = Open(stream, out xml);

      if (xml)
      {
        document.Format = NbtFormat.Xml;
        document.DocumentRoot = (TagCompound)FromXml(XDocument.Load(stream, LoadOptions.PreserveWhitespace).Root);
      }
      else
      {
        BinaryTagReader reader = new BinaryTagReader(stream);

        if (reader.ReadTagType() != TagType.Compound)
        {
          throw new InvalidDataException("The document root is not a compound tag.");
        }

        document.DocumentRoot = (TagCompound)reader.ReadTag(TagType.Compound, reader.ReadTagName());
      }

      return document;
    }

    /// <summary>Gives a stream to read the document from, unpacking gzip, and whether it holds XML
    /// (anything not starting with the compound type byte).</summary>
    internal static Stream Open(Stream stream, out bool xml)
    {
      long start;
      int first;
      int second;

      if (!stream.CanSeek)
      {
        MemoryStream copy = new MemoryStream();
        stream.CopyTo(copy);
        copy.Position = 0;
        stream = copy;
      }

      start = stream.Position;
      first = stream.ReadByte();
      second = stream.ReadByte();
      stream.Position = start;

      if (first == 0x1f && second == 0x8b)
      {
        xml = false;
        return new GZipStream(stream, CompressionMode.Decompress, true);
      }

      xml = first != (int)TagType.Compound;

      return stream;
    }

    private static Tag FromXml(XElement element)
    {
      XAttribute listType;
      Tag tag;

      listType = element.Attribute(ListTypeAttribute);
      tag = Tag.Create(ParseType(element.Name.LocalName), (string)element.Attribute(NameAttribute), listType != null ? ParseType(listType.Value) : TagType.End);

      switch (tag)
      {
        case TagCompound compound:
          foreach (XElement child in element.Elements())
          {
            compound.Value.Add(FromXml(child));
          }
          break;
        case TagList list:
          foreach (XElement child in element.Elements())
          {
            list.Value.Add(FromXml(child));
          }
          break;
        default:
          tag.Parse(element.Value);
          break;
      }

      return tag;
    }

    private static TagType ParseType(string name)
    {
      return (TagType)Enum.Parse(typeof(TagType), name);
    }

    private static string TypeName(TagType type)
    {
      // Int32 is an alias of Int, and Enum.ToString may give either name
      return type == TagType.Int ? "Int" : type.ToString();
    }

    private static XElement ToXml(Tag tag)
    {
      XElement element;

      element = new XElement(TypeName(tag.Type), tag.Name != null ? new XAttribute(NameAttribute, tag.Name) : null);

      switch (tag)
      {
        case TagCompound compound:
          foreach (Tag child in compound.Value)
          {
            element.Add(ToXml(child));
          }
          break;
        case TagList list:
          element.SetAttributeValue(ListTypeAttribute, TypeName(list.ListType));
          foreach (Tag child in list.Value)
          {
            element.Add(ToXml(child));
          }
          break;
        default:
          element.Value = tag.ToValueString();
          break;
      }

      return element;
    }

    #endregion

    #region Methods

    public void Save(string fileName)
    {
      using (Stream stream = File.Create(fileName))
      {
        this.Save(stream);
      }
    }

    public void Save(Stream stream)
    {
      if (this.Format == NbtFormat.Xml)
      {
        // entitized line breaks keep \r in string values through the reader's newline normalising
        using (XmlWriter writer = XmlWriter.Create(stream, new XmlWriterSettings { Indent = true, NewLineHandling = NewLineHandling.Entitize }))
        {
          ToXml(this.DocumentRoot).WriteTo(writer);
        }
      }
      else
      {
        new BinaryTagWriter(stream).WriteTag(this.DocumentRoot);
      }

      stream.Flush();
    }

    #endregion
  }
}
