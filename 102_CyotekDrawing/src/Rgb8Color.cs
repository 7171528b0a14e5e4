/*
 * Holds an RGB colour with three 8-bit integer channels, 0 to 255, on top of ColorEntry, writing
 * through the base class's UpdateChannel and UpdateChannels. Because the stored range is already
 * 8-bit, CopyFromRgb8 stores its input as given and GetRgb32 casts each channel to a byte,
 * reporting alpha as 255. Colours can be built from System.Drawing.Color, a packed ARGB int, other
 * colour entries or plain ints; the Color constructors keep the name of named colours, while the
 * FromArgb factories and the explicit cast never assign Name.
 */
using System;
using System.Drawing;

namespace Cyotek.Drawing
{
  public class Rgb8Color : ColorEntry
  {
    #region Constants

    public const int Maximum = byte.MaxValue;

    public const int Minimum = byte.MinValue;

    #endregion

    #region Static Fields

    /// <summary>
    /// Shared by every instance; the channel order R, G, B must match indexes 0, 1 and 2 used by
    /// the properties and the RgbChannel indexer.
    /// </summary>
    private static readonly ColorDefinition _definition = new ColorDefinition("RGB", ColorSpace.Rgb, new ColorChannelDefinition("R", Rgb8Color.Minimum, Rgb8Color.Maximum, TypeCode.Int32), new ColorChannelDefinition("G", Rgb8Color.Minimum, Rgb8Color.Maximum, TypeCode.Int32), new ColorChannelDefinition("B", Rgb8Color.Minimum, Rgb8Color.Maximum, TypeCode.Int32));

    /// <summary>
    /// Declared after _definition because static initializers run in text order and the constructor
    /// needs the definition already set.
    /// </summary>
    public static readonly Rgb8Color Empty = new Rgb8Color { IsEmpty = true };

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
    /// RgbChannel values 0 to 2 are used directly as the base class's channel indexes.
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
    /// No scaling is needed since this class stores 8-bit values.
    /// </summary>
    public override void CopyFromRgb8(int r, int g, int b)
    {
      this.UpdateChannels(r, g, b);
    }

    public override ColorEntry Clone()
    {
      return new Rgb8Color(this);
    }

    /// <summary>
    /// Channels are returned as stored; alpha is reported as Maximum, 255, because the colour keeps
    /// no alpha.
    /// </summary>
    public override byte GetRgb32(RgbaChannel channel)
    {
      byte result;

      switch (channel)
      {
        case RgbaChannel.Red:
          result = (byte)this.R;
          break;
        case RgbaChannel.Green:
          result = (byte)this.G;
          break;
        case RgbaChannel.Blue:
          result = (byte)this.B;
          break;
        case RgbaChannel.Alpha:
          result = Rgb8Color.Maximum;
          break;
        default:
          throw new ArgumentOutOfRangeException(nameof(channel), channel, null);
      }

      return result;
    }

    #endregion

    #region Constructors

    public Rgb8Color()
      : base(Rgb8Color._definition)
    {
    }

    /// <summary>
    /// The Color's name is kept only for named colours; otherwise null is passed on as the name.
    /// </summary>
    public Rgb8Color(Color color)
      : this(color.IsNamedColor ? color.Name : null, color)
    {
    }

    public Rgb8Color(string name, Color color)
      : this()
    {
      this.Name = name;
      this.CopyFromRgb8(color.R, color.G, color.B);
    }

    public Rgb8Color(int red, int green, int blue)
      : this(null, red, green, blue)
    {
    }

    public Rgb8Color(string name, int red, int green, int blue)
      : this()
    {
      this.Name = name;
      this.UpdateChannels(red, green, blue);
    }

    public Rgb8Color(Rgb8Color color)
      : this(color.Name, color.R, color.G, color.B)
    {
    }

    #endregion

    #region Operators

    /// <summary>
    /// Goes through FromArgb, so unlike the Color constructors it never assigns Name.
    /// </summary>
    public static explicit operator Rgb8Color(Color color)
    {
      return Rgb8Color.FromArgb(color);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Red comes from bits 16–23, green from 8–15 and blue from 0–7; e.g. 0x12FF4020 gives 255, 64,
    /// 32, and the top byte, alpha, is dropped.
    /// </summary>
    public static Rgb8Color FromArgb(int argb)
    {
      Rgb8Color color;
      byte red;
      byte green;
      byte blue;

      color = new Rgb8Color();

      red = (byte)((argb >> 16) & 0xFF);
      green = (byte)((argb >> 8) & 0xFF);
      blue = (byte)((argb >> 0) & 0xFF);

      color.CopyFromRgb8(red, green, blue);

      return color;
    }

    public static Rgb8Color FromArgb(Rgb8Color baseColor)
    {
      return Rgb8Color.FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    /// <summary>
    /// Only R, G and B are read, so the Rgba8Color's alpha is dropped.
    /// </summary>
    public static Rgb8Color FromArgb(Rgba8Color baseColor)
    {
      return Rgb8Color.FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    public static Rgb8Color FromArgb(Color baseColor)
    {
      return Rgb8Color.FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    public static Rgb8Color FromArgb(int red, int green, int blue)
    {
      Rgb8Color color;

      color = new Rgb8Color();
      color.CopyFromRgb8(red, green, blue);

      return color;
    }

    #endregion
  }
}
