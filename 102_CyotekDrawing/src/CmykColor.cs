/*
 * Models a CMYK colour whose four float channels, C, M, Y and K, are declared in _definition as 0
 * to 1. Colours coming from RGB are converted by ColorConvert.Rgb8ToCmyk and stored unscaled
 * through UpdateChannels. GetRgb32 turns each ink plus K back into one RGB byte. CmyColor and
 * Cmyk16Color both produce instances of this type through their ToCmykColor methods.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Cyotek.Drawing
{
  public class CmykColor : ColorEntry
  {
    private static readonly ColorDefinition _definition = new ColorDefinition("CMYK", ColorSpace.Cmyk, new[]
                                                                                                        {
                                                                                                          new ColorChannelDefinition("C", 0, 1, TypeCode.Single),
                                                                                                          new ColorChannelDefinition("M", 0, 1, TypeCode.Single),
                                                                                                          new ColorChannelDefinition("Y", 0, 1, TypeCode.Single),
                                                                                                          new ColorChannelDefinition("K", 0, 1, TypeCode.Single)
                                                                                                        });

    /// <summary>
    /// Shared instance, marked through IsEmpty rather than by channel values.
    /// </summary>
    public static readonly CmykColor Empty = new CmykColor
                                             {
                                               IsEmpty = true
                                             };

    public const int Maximum = 1;

    public const int Minimum = 0;

    #region Constructors

    public CmykColor()
      : base(_definition)
    {
    }

    public CmykColor(Rgb8Color color)
      : this()
    {
      this.Name = color.Name;
      this.CopyFromRgb8(color.R, color.G, color.B);
    }

    /// <summary>
    /// Named System.Drawing colours keep their name, while others get null.
    /// </summary>
    public CmykColor(Color color)
      : this(color.IsNamedColor ? color.Name : null, color)
    {
    }

    public CmykColor(string name, Color color)
      : this()
    {
      this.Name = name;
      this.CopyFromRgb8(color.R, color.G, color.B);
    }

    public CmykColor(int red, int green, int blue)
      : this(null, red, green, blue)
    {
    }

    public CmykColor(string name, int red, int green, int blue)
      : this()
    {
      this.Name = name;
      this.CopyFromRgb8(red, green, blue);
    }

    public CmykColor(float cyan, float magenta, float yellow, float key)
      : this(null, cyan, magenta, yellow, key)
    {
    }

    /// <summary>
    /// Values go to UpdateChannels as given, and nothing here scales them, so callers supply
    /// fractions. Cmyk16Color reaches UpdateChannels directly with its values divided by 65535.
    /// </summary>
    public CmykColor(string name, float cyan, float magenta, float yellow, float key)
      : this()
    {
      this.Name = name;
      this.UpdateChannels(cyan, magenta, yellow, key);
    }

    /// <summary>
    /// Copies the name and all four channels; Clone relies on this for its copy.
    /// </summary>
    public CmykColor(CmykColor color) : this(color.Name, color.C, color.M, color.Y, color.K) { }

    #endregion

    [Category("Data")]
    [DefaultValue(0)]
    public float C
    {
      // CmykChannel.Cyan must cast to 0 so the getter (through the enum indexer) and the setter
      // (literal 0) reach the same slot. K, M and Y likewise use literal 3, 1 and 2.
      get { return this[CmykChannel.Cyan]; }
      set { this.UpdateChannel(0, value); }
    }

    public float this[CmykChannel channel]
    {
      get { return base[(int)channel]; }
      set { this.UpdateChannel((int)channel, value); }
    }

    [Category("Data")]
    [DefaultValue(0)]
    public float K
    {
      get { return base[3]; }
      set { this.UpdateChannel(3, value); }
    }

    [Category("Data")]
    [DefaultValue(0)]
    public float M
    {
      get { return base[1]; }
      set { this.UpdateChannel(1, value); }
    }

    [Category("Data")]
    [DefaultValue(0)]
    public float Y
    {
      get { return base[2]; }
      set { this.UpdateChannel(2, value); }
    }

    #region ColorEntry Methods

    /// <summary>
    /// Updates the channels from the specified RGB values
    /// </summary>
    /// <param name="r">The red value</param>
    /// <param name="g">The green value</param>
    /// <param name="b">The blue value</param>
    public override void CopyFromRgb8(int r, int g, int b)
    {
      float cyan;
      float magenta;
      float yellow;
      float key;

      // The four outputs are stored as they come, so they must already be on the 0..1 scale of
      // _definition; Cmyk16Color scales the same outputs by 65535.
      ColorConvert.Rgb8ToCmyk(r, g, b, out cyan, out magenta, out yellow, out key);

      this.UpdateChannels(cyan, magenta, yellow, key);
    }

    #endregion

    #region Overrides of ColorEntry

    /// <summary>
    /// Creates a new detached copy of this instance
    /// </summary>
    /// <returns>A new CmykColor instance that represents this value</returns>
    public override ColorEntry Clone()
    {
      return new CmykColor(this);
    }

    public override byte GetRgb32(RgbaChannel channel)
    {
      byte value;

      switch (channel)
      {
        case RgbaChannel.Red:
          // Each RGB byte depends only on its matching ink and on K, and the converter result is
          // cast straight to byte. Alpha is always opaque, and other channel values throw.
          value = (byte)ColorConvert.CmykToRgb8(this.C, this.K);
          break;
        case RgbaChannel.Green:
          value = (byte)ColorConvert.CmykToRgb8(this.M, this.K);
          break;
        case RgbaChannel.Blue:
          value = (byte)ColorConvert.CmykToRgb8(this.Y, this.K);
          break;
        case RgbaChannel.Alpha:
          value = 0xFF;
          break;
        default:
          throw new ArgumentOutOfRangeException(nameof(channel), channel, null);
      }

      return value;
    }

    #endregion

    #region Static Methods

    /// <summary>
    /// Unlike the CmykColor(Color) constructor, this route drops the colour's name as well as its
    /// alpha.
    /// </summary>
    public static explicit operator CmykColor(Color color)
    {
      return FromArgb(color);
    }

    public static CmykColor FromArgb(int argb)
    {
      CmykColor result;
      byte r;
      byte g;
      byte b;

      result = new CmykColor();

      // Bits 16 to 23 are red, 8 to 15 green and 0 to 7 blue. For example, 0x00102030 gives r 16,
      // g 32 and b 48, and the top byte is never read.
      r = (byte)((argb >> 16) & 0xff);
      g = (byte)((argb >> 8) & 0xff);
      b = (byte)(argb & 0xff);

      result.CopyFromRgb8(r, g, b);

      return result;
    }

    public static CmykColor FromArgb(Rgb8Color baseColor)
    {
      return FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    public static CmykColor FromArgb(Rgba8Color baseColor)
    {
      return FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    public static CmykColor FromArgb(Color baseColor)
    {
      return FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    public static CmykColor FromArgb(int red, int green, int blue)
    {
      CmykColor result;

      result = new CmykColor();
      result.CopyFromRgb8(red, green, blue);

      return result;
    }

    #endregion
  }
}
