/*
 * Represents a colour as three float channels, cyan, magenta and yellow, each declared in
 * _definition with a range of 0 to 1 on top of the ColorEntry channel storage. Most constructors
 * and every FromArgb overload end in CopyFromRgb8, which gets the three values from
 * ColorConvert.Rgb8ToCmy and stores them through UpdateChannels. GetRgb32 runs the other way, one
 * channel at a time. ToCmykColor pulls the shared darkness out of the three channels to build a
 * four-channel CmykColor.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Cyotek.Drawing
{
  public class CmyColor : ColorEntry
  {
    /// <summary>
    /// Channel order here is the storage order: C at index 0, M at 1 and Y at 2. The M and Y
    /// properties and ToCmykColor read them by these literal indexes.
    /// </summary>
    private static readonly ColorDefinition _definition = new ColorDefinition("CMY", ColorSpace.Cmy, new[]
                                                                                                     {
                                                                                                       new ColorChannelDefinition("C", 0, 1, TypeCode.Single),
                                                                                                       new ColorChannelDefinition("M", 0, 1, TypeCode.Single),
                                                                                                       new ColorChannelDefinition("Y", 0, 1, TypeCode.Single)
                                                                                                     });

    /// <summary>
    /// Single shared instance, marked through IsEmpty rather than by any channel values.
    /// </summary>
    public static readonly CmyColor Empty = new CmyColor
                                            {
                                              IsEmpty = true
                                            };

    public const int Maximum = 1;

    public const int Minimum = 0;

    #region Constructors

    public CmyColor()
      : base(_definition)
    {
    }

    public CmyColor(Rgb8Color color)
      : this()
    {
      this.Name = color.Name;
      this.CopyFromRgb8(color.R, color.G, color.B);
    }

    /// <summary>
    /// A named System.Drawing colour keeps its name, and any other colour gets a null name; the
    /// explicit conversion operator further down does not keep the name.
    /// </summary>
    public CmyColor(Color color)
      : this(color.IsNamedColor ? color.Name : null, color)
    {
    }

    public CmyColor(string name, Color color)
      : this()
    {
      this.Name = name;
      this.CopyFromRgb8(color.R, color.G, color.B);
    }

    public CmyColor(int red, int green, int blue)
      : this(null, red, green, blue)
    {
    }

    public CmyColor(string name, int red, int green, int blue)
      : this()
    {
      this.Name = name;
      this.CopyFromRgb8(red, green, blue);
    }

    public CmyColor(float cyan, float magenta, float yellow)
      : this(null, cyan, magenta, yellow)
    {
    }

    public CmyColor(string name, float cyan, float magenta, float yellow)
      : this()
    {
      this.Name = name;
      this.UpdateChannels(cyan, magenta, yellow);
    }

    public CmyColor(CmyColor color) : this(color.Name, color.C, color.M, color.Y) { }

    #endregion

    [Category("Data")]
    [DefaultValue(0)]
    public float C
    {
      // The getter goes through the enum indexer while the setter writes index 0, so
      // CmyChannel.Cyan has to cast to 0 for both to reach the same slot.
      get { return this[CmyChannel.Cyan]; }
      set { this.UpdateChannel(0, value); }
    }

    public float this[CmyChannel channel]
    {
      get { return base[(int)channel]; }
      set { this.UpdateChannel((int)channel, value); }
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

      ColorConvert.Rgb8ToCmy(r, g, b, out cyan, out magenta, out yellow);

      this.UpdateChannels(cyan, magenta, yellow);
    }

    /// <summary>
    /// Converts the current color to CMYK.
    /// </summary>
    /// <returns>A <see cref="CmykColor"/> representing this color.</returns>
    public CmykColor ToCmykColor()
    {
      float cyan;
      float magenta;
      float yellow;
      float key;
      float min;

      // Starting min at 1 caps the extracted key at 1. Example: C 0.5, M 0.75 and Y 1 give min
      // 0.5, which becomes C 0, M 0.5, Y 1 and K 0.5.
      cyan = this[CmyChannel.Cyan];
      magenta = base[1];
      yellow = base[2];
      min = 1;

      if (cyan < min)
      {
        min = cyan;
      }
      if (magenta < min)
      {
        min = magenta;
      }
      if (yellow < min)
      {
        min = yellow;
      }
      // When every channel is at 1 the divisor 1 - min would be zero, so the inks are set to 0 and
      // all of the darkness goes into K = 1.
      if (Math.Abs(min - 1) < float.Epsilon)
      {
        cyan = 0;
        magenta = 0;
        yellow = 0;
      }
      else
      {
        cyan = (cyan - min) / (1 - min);
        magenta = (magenta - min) / (1 - min);
        yellow = (yellow - min) / (1 - min);
      }
      key = min;

      return new CmykColor(this.Name, cyan, magenta, yellow, key);
    }

    #endregion

    #region Overrides of ColorEntry

    /// <summary>
    /// Creates a new detached copy of this instance
    /// </summary>
    /// <returns>A new CmyColor instance that represents this value</returns>
    public override ColorEntry Clone()
    {
      return new CmyColor(this);
    }

    public override byte GetRgb32(RgbaChannel channel)
    {
      byte value;

      switch (channel)
      {
        case RgbaChannel.Red:
          // Each RGB channel comes from the matching CMY channel alone. Alpha is always fully
          // opaque, and any other enum value throws.
          value = (byte)ColorConvert.CmyToRgb8(this.C);
          break;
        case RgbaChannel.Green:
          value = (byte)ColorConvert.CmyToRgb8(this.M);
          break;
        case RgbaChannel.Blue:
          value = (byte)ColorConvert.CmyToRgb8(this.Y);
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
    /// Goes through FromArgb(Color), which copies only R, G and B, so the colour's name and alpha
    /// are dropped.
    /// </summary>
    public static explicit operator CmyColor(Color color)
    {
      return FromArgb(color);
    }

    public static CmyColor FromArgb(int argb)
    {
      CmyColor result;
      byte r;
      byte g;
      byte b;

      result = new CmyColor();

      // Alpha in bits 24 to 31 is ignored; e.g. 0xFF336699 gives r 51, g 102 and b 153.
      r = (byte)((argb >> 16) & 0xff);
      g = (byte)((argb >> 8) & 0xff);
      b = (byte)(argb & 0xff);

      result.CopyFromRgb8(r, g, b);

      return result;
    }

    public static CmyColor FromArgb(Rgb8Color baseColor)
    {
      return FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    /// <summary>
    /// The source's alpha is not carried over: the result has no alpha channel and reports 0xFF
    /// from GetRgb32.
    /// </summary>
    public static CmyColor FromArgb(Rgba8Color baseColor)
    {
      return FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    public static CmyColor FromArgb(Color baseColor)
    {
      return FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    public static CmyColor FromArgb(int red, int green, int blue)
    {
      CmyColor result;

      result = new CmyColor();
      result.CopyFromRgb8(red, green, blue);

      return result;
    }

    #endregion
  }
}
