/*
 * Represents an opaque RGB color whose three channels are integers from 0 to 255, stored through
 * the ColorEntry base using a shared "RGB" definition. Every constructor and FromArgb factory
 * sends its values through CopyFromRgb8 or UpdateChannels, so channel writes share one path.
 * GetRgb32 reports each channel as a byte and reports alpha as 255.
 */
using System;
using System.ComponentModel;

namespace Cyotek.Drawing
{
  public class Rgb8Color : ColorEntry
  {
    #region Constants

    public const int Maximum = 255;

    public const int Minimum = 0;

    #endregion

    #region Constructors

    public Rgb8Color()
      : base(_definition)
    { }

    /// <summary>
    /// Keeps the color's name only when it is a named color. Any alpha in the source is discarded.
    /// </summary>
    public Rgb8Color(System.Drawing.Color color)
      : this(color.IsNamedColor ? color.Name : null, color)
    { }

    public Rgb8Color(string name, System.Drawing.Color color)
      : this()
    {
      Name = name;
      CopyFromRgb8(color.R, color.G, color.B);
    }

    public Rgb8Color(int red, int green, int blue)
      : this(null, red, green, blue)
    { }

    /// <summary>
    /// Passes the three values straight to the base UpdateChannels in R, G, B order, which matches
    /// the channel order in the definition.
    /// </summary>
    public Rgb8Color(string name, int red, int green, int blue)
      : this()
    {
      Name = name;
      UpdateChannels(red, green, blue);
    }

    public Rgb8Color(Rgb8Color color)
      : this(color.Name, color.R, color.G, color.B)
    { }

    #endregion

    #region Properties

    [Category("Data")]
    [DefaultValue(Minimum)]
    public int B
    {
      get => (int)this[RgbChannel.Blue];
      set => UpdateChannel((int)RgbChannel.Blue, value);
    }

    [Category("Data")]
    [DefaultValue(Minimum)]
    public int G
    {
      get => (int)this[RgbChannel.Green];
      set => UpdateChannel((int)RgbChannel.Green, value);
    }

    /// <summary>
    /// Maps the channel enum to the base class's integer index (Red 0, Green 1, Blue 2), which
    /// lines up with the order of channels in _definition.
    /// </summary>
    public int this[RgbChannel channel]
    {
      get => (int)this[(int)channel];
      set => UpdateChannel((int)channel, value);
    }

    [Category("Data")]
    [DefaultValue(Minimum)]
    public int R
    {
      get => this[RgbChannel.Red];
      set => UpdateChannel((int)RgbChannel.Red, value);
    }

    #endregion

    #region Methods

    public override ColorEntry Clone() => new Rgb8Color(this);

    /// <summary>
    /// Converts to 32-bit RGBA bytes. The R, G and B values are cast directly to byte, and because
    /// this type has no alpha, Alpha is always reported as fully opaque (255).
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
          result = Maximum;
          break;
        default:
          throw new ArgumentOutOfRangeException("channel", channel, null);
      }

      return result;
    }

    public static explicit operator Rgb8Color(System.Drawing.Color color) => FromArgb(color);

    /// <summary>
    /// Reads red from bits 16 to 23, green from bits 8 to 15 and blue from bits 0 to 7, and ignores
    /// the top byte. For example, 0xFF336699 gives 51, 102 and 153.
    /// </summary>
    public static Rgb8Color FromArgb(int argb)
    {
      Rgb8Color color;

      color = new Rgb8Color();

      byte red;
      byte green;
      byte blue;


      // The mask after each shift is needed because a negative argb is sign-extended when shifted,
      // and the mask keeps only the eight wanted bits.
      red = (byte)((argb >> 16) & 0xff);
      green = (byte)((argb >> 8) & 0xff);
      blue = (byte)((argb) & 0xff);

      color.CopyFromRgb8(red, green, blue);

      return color;
    }

    /// <summary>
    /// These overloads read only R, G and B from the source, so any alpha is dropped.
    /// </summary>
    public static Rgb8Color FromArgb(Rgb8Color baseColor) => FromArgb(baseColor.R, baseColor.G, baseColor.B);

    public static Rgb8Color FromArgb(Rgba8Color baseColor) => FromArgb(baseColor.R, baseColor.G, baseColor.B);

    public static Rgb8Color FromArgb(System.Drawing.Color baseColor) => FromArgb(baseColor.R, baseColor.G, baseColor.B);

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
    public static Rgb8Color FromArgb(int red, int green, int blue)
    {
      Rgb8Color color;


      color = new Rgb8Color();

      color.CopyFromRgb8(red, green, blue);

      return color;
    }

    /// <summary>
    /// The 0 to 255 inputs already fit this type's range, so they are stored unscaled.
    /// </summary>
    public override void CopyFromRgb8(int r, int g, int b) => UpdateChannels(r, g, b);

    #endregion

    #region Static Fields

    /// <summary>
    /// This must stay declared above Empty. Static initializers run in source order, and Empty's
    /// constructor passes _definition to the base.
    /// </summary>
    private static readonly ColorDefinition _definition = new ColorDefinition
                                                            (
                                                              "RGB",
                                                              ColorSpace.Rgb,
                                                              new[]
                                                              {
                                                                new ColorChannelDefinition("R", Minimum, Maximum, TypeCode.Int32),
                                                                new ColorChannelDefinition("G", Minimum, Maximum, TypeCode.Int32),
                                                                new ColorChannelDefinition("B", Minimum, Maximum, TypeCode.Int32)
                                                              }
                                                            );

    /// <summary>
    /// A shared instance flagged as empty. Its channels are whatever a freshly constructed
    /// Rgb8Color holds.
    /// </summary>
    public static readonly Rgb8Color Empty = new Rgb8Color() { IsEmpty = true };

    #endregion
  }
}
