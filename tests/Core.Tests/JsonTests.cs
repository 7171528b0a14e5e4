/*
 * Tests the JSON reader and writer. They cover the lenient default parser, which accepts comments
 * and trailing commas and matches enum names without case, against StrictParser. They also cover
 * member renaming with Json, leaving members out with JsonExclude, enum output as numbers or
 * strings, the Color formatter and the JsonReader token stream. PluginManifest is a real type that
 * goes through these rules both ways.
 */
using System;
using System.Drawing;
using System.IO;
using Cyotek;
using Cyotek.Text;
using Xunit;

namespace Core.Tests
{
  public class JsonTests
  {
    #region Test Methods

    [Fact]
    public void PluginManifest_LoadsJsonAndSavesItBack()
    {
      PluginManifest manifest;
      StringWriter writer;
      string saved;

      manifest = PluginManifest.LoadFrom(new StringReader("{ // plugin\n \"file\": \"a.dll\", \"Id\": \"x\\u0041\", \"Types\": [\"T1\", \"T2\",], \"Version\": \"1.2.3\" }"));

      Assert.Equal("a.dll", manifest.FileName);
      Assert.Equal("xA", manifest.Id);
      Assert.Equal(new[] { "T1", "T2" }, manifest.Types);
      Assert.Equal(new Version(1, 2, 3), manifest.Version);

      writer = new StringWriter();
      manifest.Save(writer);
      saved = writer.ToString();

      // The saved text uses the JSON name "file" and not the property name. Parsing it back with
      // StrictParser shows the output has no comments or trailing commas.
      Assert.Contains("\"file\": \"a.dll\"", saved);
      Assert.DoesNotContain("FileName", saved);
      Assert.Equal(new[] { "T1", "T2" }, Json.Parse<PluginManifest>(saved, JsonOptions.StrictParser).Types);
    }

    [Fact]
    public void Parse_StrictParserRejectsCommentsAndTrailingCommas()
    {
      Assert.Throws<InvalidDataException>(() => Json.Parse<int[]>("[1, 2] // c", JsonOptions.StrictParser));
      Assert.Throws<InvalidDataException>(() => Json.Parse<int[]>("[1, 2,]", JsonOptions.StrictParser));
      // The input StrictParser rejected above parses with the default options.
      Assert.Equal(new[] { 1, 2 }, Json.Parse<int[]>("[1, 2,] // c"));
    }

    [Fact]
    public void Parse_UnknownMemberFailsUnlessIgnored()
    {
      // Sample has no member for "other", so the default parse throws. With IgnoreMissingMembers
      // the whole value is skipped, including its array and nested object, and "label" is still
      // read.
      Assert.Throws<InvalidDataException>(() => Json.Parse<Sample>("{\"other\": [1, {}], \"label\": \"a\"}"));
      Assert.Equal("a", Json.Parse<Sample>("{\"other\": [1, {}], \"label\": \"a\"}", JsonOptions.IgnoreMissingMembers).Name);
    }

    [Fact]
    public void Format_WritesEnumStringsOnRequestAndLeavesExcludedMembersOut()
    {
      Sample sample;

      sample = new Sample { Name = "n", Hidden = "h", Style = FontStyle.Italic };

      // Hidden is marked JsonExclude and does not appear in the output. Style is written as its
      // number, 2 for Italic, unless WriteEnumStrings asks for the name.
      Assert.Equal("{\"label\":\"n\",\"Style\":2}", Json.Format(sample));
      Assert.Equal("{\"label\":\"n\",\"Style\":\"Italic\"}", Json.Format(sample, JsonOptions.WriteEnumStrings));
      // The lowercase "italic" parses, so enum names are matched without regard to case.
      Assert.Equal(FontStyle.Italic, Json.Parse<Sample>("{\"Style\":\"italic\"}").Style);
    }

    [Fact]
    public void Format_UsesFormattersRegisteredBySetupClasses()
    {
      string text;

      text = Json.Format(Color.FromArgb(255, 10, 20, 30));

      // A Color is written as a JSON string. The round trip compares ToArgb values because Color
      // equality also compares whether a colour is named.
      Assert.StartsWith("\"", text);
      Assert.Equal(Color.FromArgb(255, 10, 20, 30).ToArgb(), Json.Parse<Color>(text).ToArgb());
    }

    [Fact]
    public void JsonReader_ReportsPropertyNamesAndTrailingData()
    {
      JsonReader reader;

      reader = new JsonReader(new StringReader("{\"language\": \"en\"} x"), JsonOptions.ErrorOnTrailingData);

      // The first Read takes the opening brace, the second the property name and the third the
      // value. The fourth takes the closing brace, and the fifth meets "x" and throws because
      // ErrorOnTrailingData is set.
      Assert.True(reader.Read());
      Assert.True(reader.Read());
      Assert.Equal(JsonToken.PropertyName, reader.TokenType);
      Assert.Equal("language", reader.GetLiteralString());
      Assert.True(reader.Read());
      Assert.Equal("en", reader.Value);
      Assert.True(reader.Read());
      Assert.Throws<InvalidDataException>(() => reader.Read());
    }

    #endregion

    #region Nested Types

    /// <summary>
    /// Puts a renamed member, an excluded member and an enum member in one type for the parse and
    /// format tests.
    /// </summary>
    public class Sample
    {
      [Json("label")]
      public string Name { get; set; }

      [JsonExclude]
      public string Hidden { get; set; }

      public FontStyle Style { get; set; }
    }

    #endregion
  }
}
