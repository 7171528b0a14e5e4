/*
 * Holds an RGB colour as three float channels from 0 to 1 on top of ColorEntry. 8-bit input,
 * whether from System.Drawing.Color, an Rgb8Color, a packed ARGB int or the int FromArgb
 * overloads, is multiplied by 1/255 in CopyFromRgb8, and GetRgb32 multiplies back by 255 and casts
 * to byte. The float constructors store their arguments unscaled, so they take values already in 0
 * to 1, while FromArgb(int, int, int) takes 0 to 255.
 */
using System;
using System.Drawing;

namespace Cyotek.Drawing
{
  // Values are in the range 0.0 to 1.0
  public class RgbColor : ColorEntry
  {
    #region Constants

    /// <summary>
    /// 1/255, so 255 becomes 1 and 128 about 0.502.
    /// </summary>
    private const float _multiplier = 1f / byte.MaxValue;

    /// <summary>
    /// Maximum and Minimum give the 0 to 1 range as ints; the channel definitions below use the
    /// literals 0 and 1 directly.
    /// </summary>
    public const int Maximum = 1;

    public const int Minimum = byte.MinValue;

    #endregion

    #region Static Fields

    /// <summary>
    /// Shared by every instance: channels R, G and B as Single from 0 to 1, in the order indexes 0,
    /// 1 and 2 assume.
    /// </summary>
    private static readonly ColorDefinition _definition = new ColorDefinition("RGB", ColorSpace.Rgb, new ColorChannelDefinition("R", 0, 1, TypeCode.Single), new ColorChannelDefinition("G", 0, 1, TypeCode.Single), new ColorChannelDefinition("B", 0, 1, TypeCode.Single));

    /// <summary>
    /// Declared after _definition because static initializers run in text order and the constructor
    /// needs the definition set.
    /// </summary>
    public static readonly RgbColor Empty = new RgbColor { IsEmpty = true };

    #endregion

    #region Properties

    [System.ComponentModel.Category("Data")]
    [System.ComponentModel.DefaultValue(0)]
    public float B
    {
      get { return (float)base[2]; }
      set { this.UpdateChannel(2, value); }
    }

    [System.ComponentModel.Category("Data")]
    [System.ComponentModel.DefaultValue(0)]
    public float G
    {
      get { return (float)base[1]; }
      set { this.UpdateChannel(1, value); }
    }

    public float this[RgbChannel channel]
    {
      get { return (float)base[(int)channel]; }
      set { this.UpdateChannel((int)channel, value); }
    }

    [System.ComponentModel.Category("Data")]
    [System.ComponentModel.DefaultValue(0)]
    public float R
    {
      get { return this[RgbChannel.Red]; }
      set { this.UpdateChannel(0, value); }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Maps each byte into 0 to 1, e.g. 64 becomes about 0.251.
    /// </summary>
    public override void CopyFromRgb8(int r, int g, int b)
    {
      this.UpdateChannels(r * _multiplier, g * _multiplier, b * _multiplier);
    }

    public override ColorEntry Clone()
    {
      return new RgbColor(this);
    }

    /// <summary>
    /// The cast truncates rather than rounds: 0.5 × 255 = 127.5 gives 127, and a product just under
    /// a whole number drops one step. Alpha is always 255.
    /// </summary>
    public override byte GetRgb32(RgbaChannel channel)
    {
      byte result;

      switch (channel)
      {
        case RgbaChannel.Red:
          result = (byte)(this.R * byte.MaxValue);
          break;
        case RgbaChannel.Green:
          result = (byte)(this.G * byte.MaxValue);
          break;
        case RgbaChannel.Blue:
          result = (byte)(this.B * byte.MaxValue);
          break;
        case RgbaChannel.Alpha:
          result = byte.MaxValue;
          break;
        default:
          throw new ArgumentOutOfRangeException(nameof(channel), channel, null);
      }

      return result;
    }

    #endregion

    #region Constructors

    public RgbColor()
      : base(RgbColor._definition)
    {
    }

    public RgbColor(Rgb8Color color)
      : this()
    {
      this.Name = color.Name;
      this.CopyFromRgb8(color.R, color.G, color.B);
    }

    /// <summary>
    /// The Color's name is kept only for named colours; otherwise null is passed on as the name.
    /// </summary>
    public RgbColor(Color color)
      : this(color.IsNamedColor ? color.Name : null, color)
    {
    }

    public RgbColor(string name, Color color)
      : this()
    {
      this.Name = name;
      this.CopyFromRgb8(color.R, color.G, color.B);
    }

    public RgbColor(float red, float green, float blue)
      : this(null, red, green, blue)
    {
    }

    /// <summary>
    /// Arguments are stored as given, so they should already be in 0 to 1.
    /// </summary>
    public RgbColor(string name, float red, float green, float blue)
      : this()
    {
      this.Name = name;
      this.UpdateChannels(red, green, blue);
    }

    public RgbColor(RgbColor color)
      : this(color.Name, color.R, color.G, color.B)
    {
    }

    #endregion

    #region Operators

    /// <summary>
    /// Goes through FromArgb, so unlike the Color constructors it never assigns Name.
    /// </summary>
    public static explicit operator RgbColor(Color color)
    {
      return RgbColor.FromArgb(color);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Red comes from bits 16–23, green from 8–15 and blue from 0–7; e.g. 0x12FF4020 gives 255, 64,
    /// 32, stored as 1, about 0.251 and about 0.125.
    /// </summary>
    public static RgbColor FromArgb(int argb)
    {
      RgbColor color;
      byte red;
      byte green;
      byte blue;

      color = new RgbColor();

      red = (byte)((argb >> 16) & 0xFF);
      green = (byte)((argb >> 8) & 0xFF);
      blue = (byte)((argb >> 0) & 0xFF);

      color.CopyFromRgb8(red, green, blue);

      return color;
    }

    public static RgbColor FromArgb(Rgb8Color baseColor)
    {
      return RgbColor.FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    public static RgbColor FromArgb(Rgba8Color baseColor)
    {
      return RgbColor.FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    public static RgbColor FromArgb(Color baseColor)
    {
      return RgbColor.FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    /// <summary>
    /// Takes 0 to 255 ints and scales them, unlike the float constructor.
    /// </summary>
    public static RgbColor FromArgb(int red, int green, int blue)
    {
      RgbColor color;

      color = new RgbColor();
      color.CopyFromRgb8(red, green, blue);

      return color;
    }

    #endregion
  }
}
