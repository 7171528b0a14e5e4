/*
 * Checks that NBT documents keep their data through saving and loading. The theory builds a root
 * compound with one entry of many value kinds plus nested compounds and lists. It saves the
 * document in binary or XML form, loads it back through SaveAndLoad, and compares both the
 * whole-tree value string and each typed getter. Another test checks name lookup and NBT detection
 * on saved files and on a plain text file. The last builds a gzip-compressed stream tag by tag
 * with the low-level writer, then reads it with the reader and as a document.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Cyotek.Data.Nbt;
using Cyotek.Data.Nbt.Serialization;
using Xunit;

namespace Nbt.Tests
{
  public class NbtDocumentTests
  {
    #region Tests

    [Theory]
    [InlineData(NbtFormat.Binary)]
    [InlineData(NbtFormat.Xml)]
    public void SaveAndLoad_EveryTagType_RoundTrips(NbtFormat format)
    {
      NbtDocument document;
      NbtDocument loaded;
      TagCompound root;
      TagList items;
      DateTime time;
      Guid id;

      // Kind is set to Utc so the test can check that the kind survives, not just the ticks.
      time = new DateTime(2020, 5, 6, 7, 8, 9, DateTimeKind.Utc);
      id = Guid.NewGuid();
      document = new NbtDocument { Format = format };
      root = document.DocumentRoot;
      root.Name = "Test.Project";
      // The text mixes XML-special characters, quotes, CR/LF and a non-ASCII letter, so the XML
      // format must escape and restore them exactly.
      root.Value.Add("Text", "a <b> & \r\n \"c\" é");
      // The cast selects the string overload for a null value. This entry is checked only through
      // the ToValueString comparison.
      root.Value.Add("Blank", (string)null);
      // These pairs are typed as object, so each tag's type has to follow the value's runtime
      // type. Reading back 300 with GetShortValue, a value outside the byte range, depends on
      // that.
      root.Value.AddRange(new[] { new System.Collections.Generic.KeyValuePair<string, object>("Int", -5), new System.Collections.Generic.KeyValuePair<string, object>("Short", (short)300) });
      root.Value.Add("Byte", (byte)200);
      root.Value.Add("Flag", true);
      root.Value.Add("Long", long.MinValue);
      // 0.1F has no exact binary form, so exact equality after loading proves the float
      // round-trips without loss, including through XML text.
      root.Value.Add("Float", 0.1F);
      root.Value.Add("Double", Math.PI);
      root.Value.Add("Time", time);
      root.Value.Add("Id", id);
      root.Value.Add("Bytes", new byte[] { 0, 1, 255 });
      root.Value.Add("Ints", new[] { int.MinValue, 0, 7 });
      // The enum is read back with GetIntValue and cast, so it is expected to be stored as an int.
      root.Value.Add("Kind", DateTimeKind.Local);
      ((TagCompound)root.Value.Add("Child", TagType.Compound)).Value.Add("X", 1);
      ((TagList)root.Value.Add("Names", TagType.List, TagType.String)).Value.AddRange(new[] { "one", "two" });
      ((TagList)root.Value.Add("Numbers", TagType.List, TagType.Int32)).Value.Add(42);
      // One compound item is created through Add(TagType.Compound) and one is added already built;
      // both must load in that order.
      items = (TagList)root.Value.Add("Items", TagType.List, TagType.Compound);
      ((TagCompound)items.Value.Add(TagType.Compound)).Value.Add("Name", "first");
      items.Value.Add(new TagCompound { Value = { { "Name", "second" } } });

      loaded = this.SaveAndLoad(document);

      root = loaded.DocumentRoot;
      // The loaded document reports the format it was saved in.
      Assert.Equal(format, loaded.Format);
      Assert.Equal("Test.Project", root.Name);
      // Comparing value strings covers entries with no assertion of their own, such as Blank.
      Assert.Equal(document.DocumentRoot.ToValueString(), root.ToValueString());
      Assert.Equal("a <b> & \r\n \"c\" é", root.GetStringValue("Text"));
      Assert.Equal(-5, root.GetIntValue("Int"));
      Assert.Equal(300, root.GetShortValue("Short"));
      Assert.Equal(200, root.GetByteValue("Byte"));
      Assert.True(root.GetBooleanValue("Flag"));
      Assert.Equal(long.MinValue, root.GetLongValue("Long"));
      Assert.Equal(0.1F, root.GetFloatValue("Float"));
      Assert.Equal(Math.PI, root.GetDoubleValue("Double"));
      Assert.Equal(time, root.GetDateTimeValue("Time"));
      Assert.Equal(DateTimeKind.Utc, root.GetDateTimeValue("Time").Kind);
      Assert.Equal(id, root.GetGuidValue("Id"));
      Assert.Equal(new byte[] { 0, 1, 255 }, root.GetByteArrayValue("Bytes"));
      Assert.Equal(new[] { int.MinValue, 0, 7 }, root.GetIntArrayValue("Ints"));
      Assert.Equal(DateTimeKind.Local, (DateTimeKind)root.GetIntValue("Kind"));
      Assert.Equal(1, root.GetCompound("Child").GetIntValue("X"));
      Assert.Equal(new[] { "one", "two" }, root.GetStringArrayValue("Names"));
      Assert.Equal(42, ((TagInt)root.GetList("Numbers").Value[0]).Value);
      Assert.Equal(new[] { "first", "second" }, root.GetList("Items").Value.Cast<TagCompound>().Select(item => item.GetStringValue("Name")));
      // A missing name yields the supplied default: 9 and true here. With no default, the string
      // getter returns null.
      Assert.Equal(9, root.GetIntValue("Missing", 9));
      Assert.True(root.GetBooleanValue("Missing", defaultValue: true));
      Assert.Null(root.GetStringValue("Missing"));
    }

    [Fact]
    public void GetDocumentName_NbtAndOtherFiles()
    {
      string binaryFile;
      string xmlFile;
      string textFile;
      NbtDocument document;

      // GetTempFileName creates each file at once; the finally block removes them even when an
      // assertion fails.
      binaryFile = Path.GetTempFileName();
      xmlFile = Path.GetTempFileName();
      textFile = Path.GetTempFileName();

      try
      {
        document = new NbtDocument();
        document.DocumentRoot.Name = "Test.Project";
        // The first save uses the default Format; the second uses XML.
        document.Save(binaryFile);
        document.Format = NbtFormat.Xml;
        document.Save(xmlFile);
        // The text file starts with a newline and has no NBT content, so the name lookup returns
        // null and detection returns false.
        File.WriteAllText(textFile, "\nnot an NBT document");

        Assert.Equal("Test.Project", NbtDocument.GetDocumentName(binaryFile));
        Assert.Equal("Test.Project", NbtDocument.GetDocumentName(xmlFile));
        Assert.True(NbtDocument.IsNbtDocument(binaryFile));
        Assert.Null(NbtDocument.GetDocumentName(textFile));
        Assert.False(NbtDocument.IsNbtDocument(textFile));
      }
      finally
      {
        File.Delete(binaryFile);
        File.Delete(xmlFile);
        File.Delete(textFile);
      }
    }

    [Fact]
    public void BinaryTagWriter_GzippedStream_LoadsAsDocument()
    {
      MemoryStream stream;
      BinaryTagWriter writer;
      BinaryTagReader reader;
      TagCompound root;

      stream = new MemoryStream();

      // leaveOpen is true, so disposing the GZipStream writes the gzip trailer but leaves the
      // MemoryStream readable.
      using (GZipStream zip = new GZipStream(stream, CompressionMode.Compress, true))
      {
        writer = new BinaryTagWriter(zip);
        writer.WriteStartDocument();
        writer.WriteStartTag("Project", TagType.Compound);
        writer.WriteTag("Version", 2);
        writer.WriteTag("Flag", (byte)1);
        writer.WriteTag("Stamp", 5L);
        writer.WriteTag("Data", new byte[] { 3, 4 });
        // Declares a list of compounds with a count of 1, matching the single compound that
        // follows.
        writer.WriteStartTag("Images", TagType.List, TagType.Compound, 1);
        writer.WriteStartTag(TagType.Compound);
        writer.WriteTag("FileName", "a.png");
        // The list tag is started without a name. The name "Values", then the item type and count
        // of two strings, come from separate calls, and it reads back as the string array Values.
        writer.WriteStartTag(TagType.List);
        writer.WriteTag("Values");
        writer.WriteStartArray(TagType.String, 2);
        writer.WriteTag("x");
        writer.WriteTag("y");
        // These three end tags close the Values list, the image compound and the Images list.
        writer.WriteEndTag();
        writer.WriteEndTag();
        writer.WriteEndTag();
        writer.WriteStartTag("Result", TagType.Compound);
        writer.WriteEndTag();
        // Closes the root Project compound after the empty Result compound.
        writer.WriteEndTag();
        writer.WriteEndDocument();
        // Flush pushes buffered writer output into the gzip stream before the using block disposes
        // it.
        writer.Flush();
      }

      stream.Position = 0;
      // The bytes are still compressed, yet the root type and name read correctly, so the reader
      // is expected to recognise the gzip wrapper itself.
      reader = new BinaryTagReader(stream);
      Assert.Equal(TagType.Compound, reader.ReadTagType());
      Assert.Equal("Project", reader.ReadTagName());

      // The reader consumed bytes above, so the stream is rewound before loading it whole.
      stream.Position = 0;
      root = NbtDocument.LoadDocument(stream).DocumentRoot;
      Assert.Equal("Project", root.Name);
      Assert.Equal(2, root.GetIntValue("Version"));
      // Flag was written as byte 1 and reads back as true.
      Assert.True(root.GetBooleanValue("Flag"));
      Assert.Equal(5L, root.GetLongValue("Stamp"));
      Assert.Equal(new byte[] { 3, 4 }, root.GetByteArray("Data").Value);
      Assert.Equal("a.png", ((TagCompound)root.GetList("Images").Value[0]).GetStringValue("FileName"));
      Assert.Equal(new[] { "x", "y" }, ((TagCompound)root.GetList("Images").Value[0]).GetStringArrayValue("Values"));
      Assert.Equal(0, root.GetCompound("Result").Count);
    }

    #endregion

    #region Private Methods

    private NbtDocument SaveAndLoad(NbtDocument document)
    {
      using (MemoryStream stream = new MemoryStream())
      {
        // Save writes in the document's current Format, and the stream must be rewound before
        // LoadDocument reads it.
        document.Save(stream);
        stream.Position = 0;

        return NbtDocument.LoadDocument(stream);
      }
    }

    #endregion
  }
}
