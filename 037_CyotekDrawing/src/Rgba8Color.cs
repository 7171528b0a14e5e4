/*
 * Represents an RGBA color whose four channels are integers from 0 to 255, stored through the
 * ColorEntry base with an "RGBA" definition. Sources that have no alpha go through CopyFromRgb8,
 * which sets alpha to 255, while four-channel sources go through CopyFromRgba8. The FromArgb
 * overloads either decode a packed 32-bit value, copy the channels of another color, or replace
 * the alpha of a base color.
 */
using System;
using System.ComponentModel;

namespace Cyotek.Drawing
{
  public class Rgba8Color : ColorEntry
  {
    #region Constants

    public const int Maximum = 255;

    public const int Minimum = 0;

    #endregion

    #region Methods

    /// <summary>
    /// Three-channel input always produces a fully opaque color (alpha 255).
    /// </summary>
    public override void CopyFromRgb8(int r, int g, int b) => UpdateChannels(r, g, b, Maximum);

    /// <summary>
    /// Stores the values in R, G, B, A order, which matches the channel order in _definition.
    /// </summary>
    public override void CopyFromRgba8(int r, int g, int b, int a) => UpdateChannels(r, g, b, a);

    #endregion

    #region Constructors

    public Rgba8Color()
      : base(_definition)
    { }

    /// <summary>
    /// The Rgb8Color has no alpha, so the copy comes out opaque.
    /// </summary>
    public Rgba8Color(Rgb8Color color)
      : this()
    {
      Name = color.Name;
      CopyFromRgb8(color.R, color.G, color.B);
    }

    /// <summary>
    /// The chained constructor runs first and may set the color's own name. The assignment here
    /// then replaces it with the given name, even when that name is null.
    /// </summary>
    public Rgba8Color(string name, System.Drawing.Color color)
      : this(color, color.A)
    {
      Name = name;
    }

    public Rgba8Color(System.Drawing.Color color)
      : this(color, color.A)
    { }

    /// <summary>
    /// The alpha parameter is used in place of color.A, so the alpha of the source color can be
    /// replaced.
    /// </summary>
    public Rgba8Color(System.Drawing.Color color, int alpha)
      : this()
    {
      if (color.IsNamedColor)
      {
        Name = color.Name;
      }

      CopyFromRgba8(color.R, color.G, color.B, alpha);
    }

    public Rgba8Color(int red, int green, int blue)
      : this(null, red, green, blue)
    { }

    /// <summary>
    /// Without an explicit alpha, the color defaults to Maximum, which is opaque.
    /// </summary>
    public Rgba8Color(string name, int red, int green, int blue)
      : this(name, red, green, blue, Maximum)
    { }

    public Rgba8Color(int red, int green, int blue, int alpha)
      : this(null, red, green, blue, alpha)
    { }

    public Rgba8Color(string name, int red, int green, int blue, int alpha)
      : this()
    {
      Name = name;
      UpdateChannels(red, green, blue, alpha);
    }

    public Rgba8Color(Rgba8Color color)
      : this(color.Name, color.R, color.G, color.B, color.A)
    { }

    #endregion

    #region Properties

    [Category("Data")]
    [DefaultValue(Minimum)]
    public int B
    {
      get => (int)this[RgbaChannel.Blue];
      set => UpdateChannel((int)RgbaChannel.Blue, value);
    }

    [Category("Data")]
    [DefaultValue(Minimum)]
    public int G
    {
      get => (int)this[RgbaChannel.Green];
      set => UpdateChannel((int)RgbaChannel.Green, value);
    }

    /// <summary>
    /// Maps the channel enum to the base index, with Alpha at 3, matching _definition.
    /// </summary>
    public int this[RgbaChannel channel]
    {
      get => (int)this[(int)channel];
      set => UpdateChannel((int)channel, value);
    }

    [Category("Data")]
    [DefaultValue(Minimum)]
    public int R
    {
      get => this[RgbaChannel.Red];
      set => UpdateChannel((int)RgbaChannel.Red, value);
    }

    [Category("Data")]
    [DefaultValue(Minimum)]
    public int A
    {
      get => (int)this[RgbaChannel.Alpha];
      set => UpdateChannel((int)RgbaChannel.Alpha, value);
    }

    #endregion

    #region Methods

    public override ColorEntry Clone() => new Rgba8Color(this);

    /// <summary>
    /// Each channel is cast directly to byte, and the alpha value comes from the stored A channel
    /// instead of being fixed at 255.
    /// </summary>
    public override byte GetRgb32(RgbaChannel channel)
    {
      byte result;

      switch (channel)
      {
        case RgbaChannel.Red:
          result = (byte)R;
          break;
        case RgbaChannel.Green:
          result = (byte)G;
          break;
        case RgbaChannel.Blue:
          result = (byte)B;
          break;
        case RgbaChannel.Alpha:
          result = (byte)A;
          break;
        default:
          throw new ArgumentOutOfRangeException("channel", channel, null);
      }

      return result;
    }

    public static explicit operator Rgba8Color(System.Drawing.Color color) => FromArgb(color);

    /// <summary>
    /// Unlike the RGB types, this version also decodes alpha, from bits 24 to 31. For example,
    /// 0x80FF0000 gives alpha 128, red 255, green 0 and blue 0.
    /// </summary>
    public static Rgba8Color FromArgb(int argb)
    {
      Rgba8Color color;

      color = new Rgba8Color();

      byte red;
      byte green;
      byte blue;
      byte alpha;


      // Because 0x80FF0000 is a negative int, shifting it by 24 sign-extends the value to
      // 0xFFFFFF80, and the mask with 0xff reduces that back to 128.
      red = (byte)((argb >> 16) & 0xff);
      green = (byte)((argb >> 8) & 0xff);
      blue = (byte)((argb) & 0xff);
      alpha = (byte)((argb >> 24) & 0xff);


      color.CopyFromRgba8(red, green, blue, alpha);

      return color;
    }

    /// <summary>
    /// The overloads that take an Rgb8Color or a System.Drawing.Color read only R, G and B, so the
    /// result is opaque whatever the source's alpha. The Rgba8Color overload passes A first to
    /// match the parameter order of the four-argument FromArgb.
    /// </summary>
    public static Rgba8Color FromArgb(Rgb8Color baseColor) => FromArgb(baseColor.R, baseColor.G, baseColor.B);

    public static Rgba8Color FromArgb(Rgba8Color baseColor) => FromArgb(baseColor.A, baseColor.R, baseColor.G, baseColor.B);

    public static Rgba8Color FromArgb(System.Drawing.Color baseColor) => FromArgb(baseColor.R, baseColor.G, baseColor.B);

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
    public static Rgba8Color FromArgb(int red, int green, int blue)
    {
      Rgba8Color color;


      color = new Rgba8Color();

      color.CopyFromRgb8(red, green, blue);

      return color;
    }

    /// <summary>
    /// These overloads take red, green and blue from the base color but use the given alpha in
    /// place of the base color's own.
    /// </summary>
    public static Rgba8Color FromArgb(int alpha, System.Drawing.Color baseColor) => FromArgb(alpha, baseColor.R, baseColor.G, baseColor.B);

    public static Rgba8Color FromArgb(int alpha, Rgb8Color baseColor) => FromArgb(alpha, baseColor.R, baseColor.G, baseColor.B);

    public static Rgba8Color FromArgb(int alpha, Rgba8Color baseColor) => FromArgb(alpha, baseColor.R, baseColor.G, baseColor.B);

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
    public static Rgba8Color FromArgb(int alpha, int red, int green, int blue)
    {
      Rgba8Color color;


      color = new Rgba8Color();


      color.CopyFromRgba8(red, green, blue, alpha);


      return color;
    }

    #endregion

    #region Static Fields

    /// <summary>
    /// This must stay declared above Empty, because static initializers run in source order and
    /// Empty's base constructor receives _definition.
    /// </summary>
    private static readonly ColorDefinition _definition = new ColorDefinition
                                                            (
                                                              "RGBA",
                                                              ColorSpace.Rgba,
                                                              new[]
                                                              {
                                                                new ColorChannelDefinition("R", Minimum, Maximum, TypeCode.Int32),
                                                                new ColorChannelDefinition("G", Minimum, Maximum, TypeCode.Int32),
                                                                new ColorChannelDefinition("B", Minimum, Maximum, TypeCode.Int32),
                                                                new ColorChannelDefinition("A", Minimum, Maximum, TypeCode.Int32)
                                                              }
                                                            );

    /// <summary>
    /// A shared instance flagged as empty.
    /// </summary>
    public static readonly Rgba8Color Empty = new Rgba8Color() { IsEmpty = true };

    #endregion
  }
}
