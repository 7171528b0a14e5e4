/*
 * Holds a color whose red, green and blue channels range from 0 to 65535, scaling by 256 when
 * converting to or from 8-bit channels, and always reports alpha as opaque.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Cyotek.Drawing
{
  public class Rgb16ColorEntry : RgbColorEntry
  {
    #region Fields

    /// <summary>
    /// One definition instance is shared by every entry, giving each channel the full 16-bit range.
    /// </summary>
    private static readonly ColorEntryDefinition _definition = new ColorEntryDefinition(
      "RGB",
      new ColorEntryChannelDefinition("R", 0, ushort.MaxValue),
      new ColorEntryChannelDefinition("G", 0, ushort.MaxValue),
      new ColorEntryChannelDefinition("B", 0, ushort.MaxValue));

    #endregion

    #region Properties

    [Browsable(false)]
    public override ColorEntryDefinition Definition
    {
      get { return _definition; }
    }

    #endregion

    #region Public Methods

    public override ColorEntry Clone()
    {
      return new Rgb16ColorEntry(this);
    }

    public override byte GetRgb32(RgbaChannel channel)
    {
      byte value;

      switch (channel)
      {
        case RgbaChannel.Red:
          // Integer division keeps the high byte; for example 65535 / 256 gives 255 and 32768 /
          // 256 gives 128.
          value = (byte)(R / 256);
          break;
        case RgbaChannel.Green:
          value = (byte)(G / 256);
          break;
        case RgbaChannel.Blue:
          value = (byte)(B / 256);
          break;
        case RgbaChannel.Alpha:
          value = 255;
          break;
        default:
          throw new ArgumentOutOfRangeException(nameof(channel), channel, null);
      }

      return value;
    }

    #endregion

    #region Constructors

    public Rgb16ColorEntry()
    {
    }

    /// <summary>
    /// Scales each 8-bit channel up by 256, so 255 becomes 65280 rather than 65535.
    /// </summary>
    public Rgb16ColorEntry(Color color)
      : this(color.Name, color.R * 256, color.G * 256, color.B * 256)
    {
    }

    public Rgb16ColorEntry(int red, int green, int blue)
      : base(red, green, blue)
    {
    }

    public Rgb16ColorEntry(string name, int red, int green, int blue)
      : base(name, red, green, blue)
    {
    }

    public Rgb16ColorEntry(RgbColorEntry color)
      : this(color.Name, color.R * 256, color.G * 256, color.B * 256)
    {
    }

    /// <summary>
    /// Copies channels unscaled since the source is already 16-bit; Clone uses this overload, not
    /// the scaling one above.
    /// </summary>
    public Rgb16ColorEntry(Rgb16ColorEntry color)
      : this(color.Name, color.R, color.G, color.B)
    {
    }

    #endregion
  }
}
