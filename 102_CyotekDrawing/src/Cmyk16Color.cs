/*
 * Stores a CMYK colour as four float channels scaled to 0..65535 instead of the 0..1 fractions
 * CmykColor uses. The paths in (CopyFromRgb8 and the CmykColor constructors) multiply by 65535,
 * and the paths out (ToCmykColor and GetRgb32) divide by it again. This way the ColorConvert
 * routines work on the same scale as they do in CmykColor. Channel storage, naming and change
 * handling come from ColorEntry, configured by _definition.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Cyotek.Drawing
{
  public class Cmyk16Color : ColorEntry
  {
    private static readonly ColorDefinition _definition = new ColorDefinition("CMYK", ColorSpace.Cmyk, new[]
                                                                                                        {
                                                                                                          new ColorChannelDefinition("C", 0, 65535, TypeCode.Single),
                                                                                                          new ColorChannelDefinition("M", 0, 65535, TypeCode.Single),
                                                                                                          new ColorChannelDefinition("Y", 0, 65535, TypeCode.Single),
                                                                                                          new ColorChannelDefinition("K", 0, 65535, TypeCode.Single)
                                                                                                        });

    public static readonly Cmyk16Color Empty = new Cmyk16Color
                                               {
                                                 IsEmpty = true
                                               };

    /// <summary>
    /// Scale factor between 0..1 fractions and the stored 0..65535 values; Maximum holds the same
    /// number as an int constant.
    /// </summary>
    private const float _maximum = 65535;

    public const int Maximum = 65535;

    public const int Minimum = 0;

    #region Constructors

    public Cmyk16Color(CmykColor color)
      : this(color.Name, color)
    {
    }

    /// <summary>
    /// Each 0..1 channel is multiplied by 65535 and rounded by Convert.ToInt32, which rounds halves
    /// to even, so 0.5 gives 32767.5 and then 32768. The rounded ints then bind to the float
    /// constructor below.
    /// </summary>
    public Cmyk16Color(string name, CmykColor color)
      : this(name, Convert.ToInt32(color.C * _maximum), Convert.ToInt32(color.M * _maximum), Convert.ToInt32(color.Y * _maximum), Convert.ToInt32(color.K * _maximum))
    {
    }

    public Cmyk16Color()
      : base(_definition)
    {
    }

    public Cmyk16Color(Rgb8Color color)
      : this()
    {
      this.Name = color.Name;
      this.CopyFromRgb8(color.R, color.G, color.B);
    }

    public Cmyk16Color(Color color)
      : this(color.IsNamedColor ? color.Name : null, color)
    {
    }

    public Cmyk16Color(string name, Color color)
      : this()
    {
      this.Name = name;
      this.CopyFromRgb8(color.R, color.G, color.B);
    }

    public Cmyk16Color(int red, int green, int blue)
      : this(null, red, green, blue)
    {
    }

    public Cmyk16Color(string name, int red, int green, int blue)
      : this()
    {
      this.Name = name;
      this.CopyFromRgb8(red, green, blue);
    }

    public Cmyk16Color(float cyan, float magenta, float yellow, float key)
      : this(null, cyan, magenta, yellow, key)
    {
    }

    public Cmyk16Color(string name, float cyan, float magenta, float yellow, float key)
      : this()
    {
      this.Name = name;
      this.UpdateChannels(cyan, magenta, yellow, key);
    }

    /// <summary>
    /// Copies the already scaled values as they are; no rescaling happens here.
    /// </summary>
    public Cmyk16Color(Cmyk16Color color) : this(color.Name, color.C, color.M, color.Y, color.K) { }

    #endregion

    [Category("Data")]
    [DefaultValue(0)]
    public float C
    {
      // Same layout rule for all channels: CmykChannel.Cyan must cast to 0, Magenta to 1, Yellow
      // to 2 and Key to 3. This is because the setters and ToCmykColor mix enum and literal
      // indexes.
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

      ColorConvert.Rgb8ToCmyk(r, g, b, out cyan, out magenta, out yellow, out key);

      // CmykColor stores this same converter output unscaled, so multiplying by 65535 puts it on
      // this type's scale. A fraction of 0.25 is stored as 16383.75, with no rounding, unlike the
      // CmykColor constructor path.
      UpdateChannels(cyan * _maximum, magenta * _maximum, yellow * _maximum, key * _maximum);
    }

    /// <summary>
    /// Converts the current color to CMYK.
    /// </summary>
    /// <returns>A <see cref="CmykColor"/> representing this color.</returns>
    public CmykColor ToCmykColor()
    {
      CmykColor result;

      result = new CmykColor
               {
                 Name = this.Name
               };

      // Plain division, so a round trip is not exact: 0.5 stored through the CmykColor constructor
      // as 32768 comes back as about 0.500008.
      result.UpdateChannels(this[CmykChannel.Cyan] / _maximum, this[CmykChannel.Magenta] / _maximum, this[CmykChannel.Yellow] / _maximum, this[CmykChannel.Key] / _maximum);

      return result;
    }

    #endregion

    #region Overrides of ColorEntry

    /// <summary>
    /// Creates a new detached copy of this instance
    /// </summary>
    /// <returns>A new Cmyk16Color instance that represents this value</returns>
    public override ColorEntry Clone()
    {
      return new Cmyk16Color(this);
    }

    public override byte GetRgb32(RgbaChannel channel)
    {
      byte value;

      switch (channel)
      {
        case RgbaChannel.Red:
          // Channels are brought back to 0..1 before calling the same converter CmykColor uses,
          // and each RGB byte depends on its own ink and on K. Alpha is always 0xFF.
          value = (byte)ColorConvert.CmykToRgb8(this.C / _maximum, this.K / _maximum);
          break;
        case RgbaChannel.Green:
          value = (byte)ColorConvert.CmykToRgb8(this.M / _maximum, this.K / _maximum);
          break;
        case RgbaChannel.Blue:
          value = (byte)ColorConvert.CmykToRgb8(this.Y / _maximum, this.K / _maximum);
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
    /// Drops the colour's name and alpha, since FromArgb(Color) reads only R, G and B.
    /// </summary>
    public static explicit operator Cmyk16Color(Color color)
    {
      return FromArgb(color);
    }

    public static Cmyk16Color FromArgb(int argb)
    {
      Cmyk16Color result;
      byte r;
      byte g;
      byte b;

      result = new Cmyk16Color();

      // Only the low 24 bits are read; e.g. 0x80FF0000 yields r 255, g 0 and b 0, and the alpha
      // byte is ignored.
      r = (byte)((argb >> 16) & 0xff);
      g = (byte)((argb >> 8) & 0xff);
      b = (byte)(argb & 0xff);

      result.CopyFromRgb8(r, g, b);

      return result;
    }

    public static Cmyk16Color FromArgb(Rgb8Color baseColor)
    {
      return FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    public static Cmyk16Color FromArgb(Rgba8Color baseColor)
    {
      return FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    public static Cmyk16Color FromArgb(Color baseColor)
    {
      return FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    public static Cmyk16Color FromArgb(int red, int green, int blue)
    {
      Cmyk16Color result;

      result = new Cmyk16Color();
      result.CopyFromRgb8(red, green, blue);

      return result;
    }

    #endregion
  }
}
