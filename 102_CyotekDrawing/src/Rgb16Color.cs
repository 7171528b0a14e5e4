/*
 * Holds an RGB colour with three 16-bit integer channels, 0 to 65535, on top of ColorEntry,
 * writing through the base class's UpdateChannel and UpdateChannels. 8-bit input, from
 * System.Drawing.Color, an Rgb8Color, a packed ARGB int or the three-int FromArgb, goes through
 * CopyFromRgb8, which multiplies each byte by 257, and GetRgb32 divides by 257 to turn back to
 * bytes. The three-int constructors store their values as 16-bit channels without scaling, so new
 * Rgb16Color(128, 0, 0) and FromArgb(128, 0, 0) give different colours.
 */
using System;
using System.Drawing;

namespace Cyotek.Drawing
{
  public class Rgb16Color : ColorEntry
  {
    #region Constants

    public const int Maximum = ushort.MaxValue;

    public const int Minimum = ushort.MinValue;

    #endregion

    #region Static Fields

    /// <summary>
    /// Shared by every instance: channels R, G and B, each Int32 from 0 to 65535, in the order that
    /// indexes 0, 1 and 2 in the properties below assume.
    /// </summary>
    private static readonly ColorDefinition _definition = new ColorDefinition("RGB", ColorSpace.Rgb, new ColorChannelDefinition("R", Rgb16Color.Minimum, Rgb16Color.Maximum, TypeCode.Int32), new ColorChannelDefinition("G", Rgb16Color.Minimum, Rgb16Color.Maximum, TypeCode.Int32), new ColorChannelDefinition("B", Rgb16Color.Minimum, Rgb16Color.Maximum, TypeCode.Int32));

    /// <summary>
    /// Static initializers run in text order, so _definition above is already set when this
    /// constructor runs; declared first, it would hand null to the base constructor.
    /// </summary>
    public static readonly Rgb16Color Empty = new Rgb16Color { IsEmpty = true };

    #endregion

    #region Properties

    [System.ComponentModel.Category("Data")]
    [System.ComponentModel.DefaultValue(0)]
    public int B
    {
      get { return (int)base[2]; }
      set { this.UpdateChannel(2, value); }
    }

    [System.ComponentModel.Category("Data")]
    [System.ComponentModel.DefaultValue(0)]
    public int G
    {
      get { return (int)base[1]; }
      set { this.UpdateChannel(1, value); }
    }

    /// <summary>
    /// Casts the channel to its enum value, so Red, Green and Blue read indexes 0, 1 and 2.
    /// </summary>
    public int this[RgbChannel channel]
    {
      get { return (int)base[(int)channel]; }
      set { this.UpdateChannel((int)channel, value); }
    }

    [System.ComponentModel.Category("Data")]
    [System.ComponentModel.DefaultValue(0)]
    public int R
    {
      get { return this[RgbChannel.Red]; }
      set { this.UpdateChannel(0, value); }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Scales 8-bit input to 16 bits: 255 × 257 = 65535 and 128 × 257 = 32896, so each byte maps to
    /// one 16-bit value and back exactly.
    /// </summary>
    public override void CopyFromRgb8(int r, int g, int b)
    {
      this.UpdateChannels(r * 257, g * 257, b * 257);
    }

    public override ColorEntry Clone()
    {
      return new Rgb16Color(this);
    }

    /// <summary>
    /// Integer division by 257 undoes the scaling: 32896 / 257 = 128, and values between steps
    /// truncate, e.g. 33000 / 257 = 128. Alpha is 255 because this colour stores none.
    /// </summary>
    public override byte GetRgb32(RgbaChannel channel)
    {
      byte result;

      switch (channel)
      {
        case RgbaChannel.Red:
          result = (byte)(this.R / 257);
          break;
        case RgbaChannel.Green:
          result = (byte)(this.G / 257);
          break;
        case RgbaChannel.Blue:
          result = (byte)(this.B / 257);
          break;
        case RgbaChannel.Alpha:
          result = 0xff;
          break;
        default:
          throw new ArgumentOutOfRangeException(nameof(channel), channel, null);
      }

      return result;
    }

    #endregion

    #region Constructors

    public Rgb16Color()
      : base(Rgb16Color._definition)
    {
    }

    public Rgb16Color(Rgb8Color color)
      : this()
    {
      this.Name = color.Name;
      this.CopyFromRgb8(color.R, color.G, color.B);
    }

    /// <summary>
    /// The Color's name is kept only for named colours; otherwise null is passed on as the name.
    /// </summary>
    public Rgb16Color(Color color)
      : this(color.IsNamedColor ? color.Name : null, color)
    {
    }

    public Rgb16Color(string name, Color color)
      : this()
    {
      this.Name = name;
      this.CopyFromRgb8(color.R, color.G, color.B);
    }

    public Rgb16Color(int red, int green, int blue)
      : this(null, red, green, blue)
    {
    }

    /// <summary>
    /// Values are stored as 16-bit channels as given, without the 257 scaling.
    /// </summary>
    public Rgb16Color(string name, int red, int green, int blue)
      : this()
    {
      this.Name = name;
      this.UpdateChannels(red, green, blue);
    }

    public Rgb16Color(Rgb16Color color)
      : this(color.Name, color.R, color.G, color.B)
    {
    }

    #endregion

    #region Operators

    /// <summary>
    /// Unlike the Color constructors, this goes through FromArgb, which never assigns Name.
    /// </summary>
    public static explicit operator Rgb16Color(Color color)
    {
      return Rgb16Color.FromArgb(color);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Red comes from bits 16–23, green from 8–15 and blue from 0–7; the alpha byte is ignored.
    /// E.g. 0x12FF4020 gives 255, 64, 32, stored as 65535, 16448 and 8224.
    /// </summary>
    public static Rgb16Color FromArgb(int argb)
    {
      Rgb16Color color;
      byte red;
      byte green;
      byte blue;

      color = new Rgb16Color();

      red = (byte)((argb >> 16) & 0xFF);
      green = (byte)((argb >> 8) & 0xFF);
      blue = (byte)((argb >> 0) & 0xFF);

      color.CopyFromRgb8(red, green, blue);

      return color;
    }

    public static Rgb16Color FromArgb(Rgb8Color baseColor)
    {
      return Rgb16Color.FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    public static Rgb16Color FromArgb(Rgba8Color baseColor)
    {
      return Rgb16Color.FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    public static Rgb16Color FromArgb(Color baseColor)
    {
      return Rgb16Color.FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    /// <summary>
    /// Treats the ints as 8-bit values and scales them, unlike the three-int constructor.
    /// </summary>
    public static Rgb16Color FromArgb(int red, int green, int blue)
    {
      Rgb16Color color;

      color = new Rgb16Color();
      color.CopyFromRgb8(red, green, blue);

      return color;
    }

    #endregion
  }
}
