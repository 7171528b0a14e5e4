/*
 * Reads and writes Photoshop .aco swatch files as a list of 8-bit RGB colours, using two-byte
 * big-endian words throughout. Deserialize checks the version word, reads the colour count, then
 * reads five words per colour: the colour space, three channel words, and a fourth word that is
 * discarded. Serialize writes the same layout, expanding each 8-bit channel to 16 bits. ReadWord
 * and WriteWord do all byte handling, so the stream position always advances in whole words.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Cyotek.Drawing.PaletteFormat
{
  /// <summary>
  /// Photoshop colour swatches (.aco), version 1: big-endian words, the version, the colour count,
  /// then colour space 0 (RGB) and four 16-bit channel values per colour.
  /// </summary>
  public class PhotoshopColorSwatchSerializer : ColorContainerSerializer
  {
    #region Static Fields

    private static readonly string[] _extensions = { "aco" };

    private static readonly Type[] _primaryColorTypes = { typeof(Rgb8Color) };

    #endregion

    #region Constructors

    public PhotoshopColorSwatchSerializer()
    {
      this.Name = "Adobe Photoshop Color Swatch";
      this.Minimum = 1;
      // The colour count is stored in one 16-bit word, so 65535 is the largest count the file can
      // hold.
      this.Maximum = ushort.MaxValue;
      this.FormatSupport = FormatSupport.None;
      this.PersistenceOptions = PersistenceOptions.Read | PersistenceOptions.Write;
    }

    #endregion

    #region Properties

    public override string[] Extensions => _extensions;

    public override IEnumerable<Type> PrimaryColorTypes => _primaryColorTypes;

    #endregion

    #region Methods

    public override bool CanDeserializeFrom(Stream stream)
    {
      int version;

      // Reading this word moves the stream forward by two bytes. Versions 1 and 2 are both
      // accepted here.
      version = PhotoshopColorSwatchSerializer.ReadWord(stream);

      return version == 1 || version == 2;
    }

    public override ColorContainer Deserialize(Stream stream)
    {
      ColorCollection colors;
      int count;

      colors = new ColorCollection();

      // Deserialize accepts version 1 only and throws for any other value.
      if (PhotoshopColorSwatchSerializer.ReadWord(stream) != 1)
      {
        throw new InvalidDataException("Not a version 1 colour swatch file.");
      }

      count = PhotoshopColorSwatchSerializer.ReadWord(stream);

      for (int i = 0; i < count; i++)
      {
        int space;
        int r;
        int g;
        int b;

        space = PhotoshopColorSwatchSerializer.ReadWord(stream);
        // The shift keeps only the high byte of the 16-bit channel. For example, 0xFFFF becomes
        // 255 and 0x8080 becomes 128.
        r = PhotoshopColorSwatchSerializer.ReadWord(stream) >> 8;
        g = PhotoshopColorSwatchSerializer.ReadWord(stream) >> 8;
        b = PhotoshopColorSwatchSerializer.ReadWord(stream) >> 8;
        // The fourth channel word is consumed only to keep the stream aligned on the next colour.
        PhotoshopColorSwatchSerializer.ReadWord(stream);

        // The check runs after all five words are read, so a non-RGB entry fails without leaving a
        // part-read colour behind.
        if (space != 0)
        {
          throw new InvalidDataException("Only RGB swatches can be read.");
        }

        colors.Add(new Rgb8Color(r, g, b));
      }

      return new ColorContainer { Colors = colors };
    }

    public override void Serialize(Stream stream, ColorContainer container)
    {
      PhotoshopColorSwatchSerializer.WriteWord(stream, 1);
      PhotoshopColorSwatchSerializer.WriteWord(stream, container.Colors.Count);

      foreach (ColorEntry color in container.Colors)
      {
        Rgb8Color rgb;

        rgb = color.ToRgb8Color();
        PhotoshopColorSwatchSerializer.WriteWord(stream, 0);
        // Multiplying by 257 repeats the byte in both halves of the word. For example, 255 becomes
        // 0xFFFF and 128 becomes 0x8080, and both shift back to the same byte when read.
        PhotoshopColorSwatchSerializer.WriteWord(stream, rgb.R * 257);
        PhotoshopColorSwatchSerializer.WriteWord(stream, rgb.G * 257);
        PhotoshopColorSwatchSerializer.WriteWord(stream, rgb.B * 257);
        PhotoshopColorSwatchSerializer.WriteWord(stream, 0);
      }
    }

    private static int ReadWord(Stream stream)
    {
      int high;
      int low;

      high = stream.ReadByte();
      low = stream.ReadByte();

      // Only the second byte is tested. At the end of the stream both reads return -1, so this
      // throws.
      if (low == -1)
      {
        throw new EndOfStreamException();
      }

      // The first byte is the high byte. For example, bytes 0x01 and 0x2C give 300.
      return (high << 8) | low;
    }

    private static void WriteWord(Stream stream, int value)
    {
      // Only the low 16 bits are written. A value of 65536 would come out as the two bytes 0 and
      // 0.
      stream.WriteByte((byte)(value >> 8));
      stream.WriteByte((byte)value);
    }

    #endregion
  }
}
