/*
 * Holds an RGBA colour with four 8-bit integer channels on top of ColorEntry, keeping alpha unlike
 * the RGB classes. CopyFromRgb8 sets alpha to 255 while CopyFromRgba8 takes it explicitly, and
 * GetRgb32 returns the stored bytes. The constructors and FromArgb overloads funnel into these two
 * methods or into UpdateChannels. The four-int FromArgb takes alpha first, as in a packed ARGB
 * value, while the four-int constructor takes it last, so the same four numbers give different
 * colours.
 */
using System;
using System.Drawing;

namespace Cyotek.Drawing
{
  public class Rgba8Color : ColorEntry
  {
    #region Constants

    public const int Maximum = byte.MaxValue;

    public const int Minimum = byte.MinValue;

    #endregion

    #region Static Fields

    /// <summary>
    /// Shared by every instance: channels R, G, B and A, each Int32 from 0 to 255, at indexes 0 to
    /// 3 to match RgbaChannel.
    /// </summary>
    private static readonly ColorDefinition _definition = new ColorDefinition("RGBA", ColorSpace.Rgba, new ColorChannelDefinition("R", Rgba8Color.Minimum, Rgba8Color.Maximum, TypeCode.Int32), new ColorChannelDefinition("G", Rgba8Color.Minimum, Rgba8Color.Maximum, TypeCode.Int32), new ColorChannelDefinition("B", Rgba8Color.Minimum, Rgba8Color.Maximum, TypeCode.Int32), new ColorChannelDefinition("A", Rgba8Color.Minimum, Rgba8Color.Maximum, TypeCode.Int32));

    /// <summary>
    /// Declared after _definition because static initializers run in text order and the constructor
    /// needs the definition set.
    /// </summary>
    public static readonly Rgba8Color Empty = new Rgba8Color { IsEmpty = true };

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
    /// RgbaChannel values 0 to 3 map straight to the channel indexes, so Alpha reads index 3.
    /// </summary>
    public int this[RgbaChannel channel]
    {
      get { return (int)base[(int)channel]; }
      set { this.UpdateChannel((int)channel, value); }
    }

    [System.ComponentModel.Category("Data")]
    [System.ComponentModel.DefaultValue(0)]
    public int R
    {
      get { return this[RgbaChannel.Red]; }
      set { this.UpdateChannel(0, value); }
    }

    [System.ComponentModel.Category("Data")]
    [System.ComponentModel.DefaultValue(0)]
    public int A
    {
      get { return (int)base[3]; }
      set { this.UpdateChannel(3, value); }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Input without alpha is made opaque: alpha is set to Maximum, 255.
    /// </summary>
    public override void CopyFromRgb8(int r, int g, int b)
    {
      this.UpdateChannels(r, g, b, Rgba8Color.Maximum);
    }

    public override void CopyFromRgba8(int r, int g, int b, int a)
    {
      this.UpdateChannels(r, g, b, a);
    }

    public override ColorEntry Clone()
    {
      return new Rgba8Color(this);
    }

    /// <summary>
    /// Each channel, alpha included, is returned as stored.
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
          result = (byte)this.A;
          break;
        default:
          throw new ArgumentOutOfRangeException(nameof(channel), channel, null);
      }

      return result;
    }

    #endregion

    #region Constructors

    public Rgba8Color()
      : base(Rgba8Color._definition)
    {
    }

    /// <summary>
    /// Name and RGB come from the Rgb8Color; alpha becomes 255 through CopyFromRgb8.
    /// </summary>
    public Rgba8Color(Rgb8Color color)
      : this()
    {
      this.Name = color.Name;
      this.CopyFromRgb8(color.R, color.G, color.B);
    }

    /// <summary>
    /// The chained constructor runs first and may set a named colour's name; this assignment then
    /// replaces it with name, even when name is null.
    /// </summary>
    public Rgba8Color(string name, Color color)
      : this(color, color.A)
    {
      this.Name = name;
    }

    /// <summary>
    /// The Color's own alpha is kept.
    /// </summary>
    public Rgba8Color(Color color)
      : this(color, color.A)
    {
    }

    /// <summary>
    /// alpha replaces color.A; Name is set only for named colours.
    /// </summary>
    public Rgba8Color(Color color, int alpha)
      : this()
    {
      if (color.IsNamedColor)
      {
        this.Name = color.Name;
      }

      this.CopyFromRgba8(color.R, color.G, color.B, alpha);
    }

    public Rgba8Color(int red, int green, int blue)
      : this(null, red, green, blue)
    {
    }

    /// <summary>
    /// Alpha defaults to Maximum, 255.
    /// </summary>
    public Rgba8Color(string name, int red, int green, int blue)
      : this(name, red, green, blue, Rgba8Color.Maximum)
    {
    }

    public Rgba8Color(int red, int green, int blue, int alpha)
      : this(null, red, green, blue, alpha)
    {
    }

    /// <summary>
    /// Alpha is the last argument here.
    /// </summary>
    public Rgba8Color(string name, int red, int green, int blue, int alpha)
      : this()
    {
      this.Name = name;
      this.UpdateChannels(red, green, blue, alpha);
    }

    public Rgba8Color(Rgba8Color color)
      : this(color.Name, color.R, color.G, color.B, color.A)
    {
    }

    #endregion

    #region Operators

    public static explicit operator Rgba8Color(Color color)
    {
      return Rgba8Color.FromArgb(color);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Alpha comes from the top byte, bits 24–31; e.g. 0x80FF4020 gives R 255, G 64, B 32 and A
    /// 128.
    /// </summary>
    public static Rgba8Color FromArgb(int argb)
    {
      Rgba8Color color;
      byte red;
      byte green;
      byte blue;
      byte alpha;

      color = new Rgba8Color();

      red = (byte)((argb >> 16) & 0xFF);
      green = (byte)((argb >> 08) & 0xFF);
      blue = (byte)((argb >> 00) & 0xFF);
      alpha = (byte)((argb >> 24) & 0xFF);

      color.CopyFromRgba8(red, green, blue, alpha);

      return color;
    }

    public static Rgba8Color FromArgb(Rgb8Color baseColor)
    {
      return Rgba8Color.FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    /// <summary>
    /// Passes A first to match the four-int FromArgb, so the source alpha is kept.
    /// </summary>
    public static Rgba8Color FromArgb(Rgba8Color baseColor)
    {
      return Rgba8Color.FromArgb(baseColor.A, baseColor.R, baseColor.G, baseColor.B);
    }

    /// <summary>
    /// Only R, G and B are passed, so the result has alpha 255 whatever the Color's alpha; the
    /// explicit cast above goes through here too.
    /// </summary>
    public static Rgba8Color FromArgb(Color baseColor)
    {
      return Rgba8Color.FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    public static Rgba8Color FromArgb(int red, int green, int blue)
    {
      Rgba8Color color;

      color = new Rgba8Color();
      color.CopyFromRgb8(red, green, blue);

      return color;
    }

    /// <summary>
    /// alpha replaces any alpha the source has.
    /// </summary>
    public static Rgba8Color FromArgb(int alpha, Color baseColor)
    {
      return Rgba8Color.FromArgb(alpha, baseColor.R, baseColor.G, baseColor.B);
    }

    public static Rgba8Color FromArgb(int alpha, Rgb8Color baseColor)
    {
      return Rgba8Color.FromArgb(alpha, baseColor.R, baseColor.G, baseColor.B);
    }

    public static Rgba8Color FromArgb(int alpha, Rgba8Color baseColor)
    {
      return Rgba8Color.FromArgb(alpha, baseColor.R, baseColor.G, baseColor.B);
    }

    /// <summary>
    /// Parameters run alpha, red, green, blue, while CopyFromRgba8 takes alpha last.
    /// </summary>
    public static Rgba8Color FromArgb(int alpha, int red, int green, int blue)
    {
      Rgba8Color color;

      color = new Rgba8Color();
      color.CopyFromRgba8(red, green, blue, alpha);

      return color;
    }

    #endregion
  }
}
