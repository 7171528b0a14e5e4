/*
 * Represents an opaque RGB color whose three channels are floats from 0 to 1, stored through the
 * ColorEntry base with a Single-typed "RGB" definition. Inputs on the 8-bit scale are converted by
 * CopyFromRgb8, which every 8-bit constructor and FromArgb factory goes through. GetRgb32 scales
 * back to bytes and always reports alpha as 255.
 */
using System;
using System.ComponentModel;

namespace Cyotek.Drawing
{
  public class RgbColor : ColorEntry
  {
    #region Constants

    /// <summary>
    /// The factor 1/255 turns an 8-bit channel into the 0 to 1 range.
    /// </summary>
    private const float _multiplier = 1f / byte.MaxValue;

    public const int Maximum = 1;

    public const int Minimum = 0;

    #endregion

    #region Methods

    /// <summary>
    /// Scales each 8-bit value into the 0 to 1 range. For example, 51 becomes 0.2 and 255 becomes
    /// 1.
    /// </summary>
    public override void CopyFromRgb8(int r, int g, int b) => UpdateChannels(r * _multiplier, g * _multiplier, b * _multiplier);

    #endregion

    #region Constructors

    public RgbColor()
      : base(_definition)
    { }

    /// <summary>
    /// Copies the name, then rescales the integer channels of the Rgb8Color to 0 to 1.
    /// </summary>
    public RgbColor(Rgb8Color color)
      : this()
    {
      Name = color.Name;
      CopyFromRgb8(color.R, color.G, color.B);
    }

    /// <summary>
    /// Keeps the color's name only when it is a named color. Alpha is discarded.
    /// </summary>
    public RgbColor(System.Drawing.Color color)
      : this(color.IsNamedColor ? color.Name : null, color)
    { }

    public RgbColor(string name, System.Drawing.Color color)
      : this()
    {
      Name = name;
      CopyFromRgb8(color.R, color.G, color.B);
    }

    /// <summary>
    /// These values are stored as given, with no scaling, so the caller must already be working on
    /// the 0 to 1 scale.
    /// </summary>
    public RgbColor(float red, float green, float blue)
      : this(null, red, green, blue)
    { }

    public RgbColor(string name, float red, float green, float blue)
      : this()
    {
      Name = name;
      UpdateChannels(red, green, blue);
    }

    public RgbColor(RgbColor color)
      : this(color.Name, color.R, color.G, color.B)
    { }

    #endregion

    #region Properties

    [Category("Data")]
    [DefaultValue(Minimum)]
    public float B
    {
      get => (float)this[RgbChannel.Blue];
      set => UpdateChannel((int)RgbChannel.Blue, value);
    }

    [Category("Data")]
    [DefaultValue(Minimum)]
    public float G
    {
      get => (float)this[RgbChannel.Green];
      set => UpdateChannel((int)RgbChannel.Green, value);
    }

    /// <summary>
    /// Maps the channel enum to the base integer index, in the same order as _definition.
    /// </summary>
    public float this[RgbChannel channel]
    {
      get => (float)this[(int)channel];
      set => UpdateChannel((int)channel, value);
    }

    [Category("Data")]
    [DefaultValue(Minimum)]
    public float R
    {
      get => this[RgbChannel.Red];
      set => UpdateChannel((int)RgbChannel.Red, value);
    }

    #endregion

    #region Methods

    public override ColorEntry Clone() => new RgbColor(this);

    /// <summary>
    /// Multiplies each 0 to 1 channel by 255 and casts the result to byte, which truncates rather
    /// than rounds. For example, 0.5 gives 127.5, which becomes 127.
    /// </summary>
    public override byte GetRgb32(RgbaChannel channel)
    {
      byte result;

      switch (channel)
      {
        case RgbaChannel.Red:
          result = (byte)(R * byte.MaxValue);
          break;
        case RgbaChannel.Green:
          result = (byte)(G * byte.MaxValue);
          break;
        case RgbaChannel.Blue:
          result = (byte)(B * byte.MaxValue);
          break;
        case RgbaChannel.Alpha:
          result = byte.MaxValue;
          break;
        default:
          throw new ArgumentOutOfRangeException("channel", channel, null);
      }

      return result;
    }

    public static explicit operator RgbColor(System.Drawing.Color color) => FromArgb(color);

    /// <summary>
    /// Extracts the low three bytes as red, green and blue, then scales them through CopyFromRgb8.
    /// The top byte is ignored.
    /// </summary>
    public static RgbColor FromArgb(int argb)
    {
      RgbColor color;

      color = new RgbColor();

      byte red;
      byte green;
      byte blue;


      // Masking after each shift discards the sign extension that comes from shifting a negative
      // argb.
      red = (byte)((argb >> 16) & 0xff);
      green = (byte)((argb >> 8) & 0xff);
      blue = (byte)((argb) & 0xff);

      color.CopyFromRgb8(red, green, blue);

      return color;
    }

    /// <summary>
    /// These overloads route through the integer FromArgb, so 8-bit sources are rescaled to 0 to 1
    /// and any alpha is dropped.
    /// </summary>
    public static RgbColor FromArgb(Rgb8Color baseColor) => FromArgb(baseColor.R, baseColor.G, baseColor.B);

    public static RgbColor FromArgb(Rgba8Color baseColor) => FromArgb(baseColor.R, baseColor.G, baseColor.B);

    public static RgbColor FromArgb(System.Drawing.Color baseColor) => FromArgb(baseColor.R, baseColor.G, baseColor.B);

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1720:IdentifiersShouldNotContainTypeNames", MessageId = "int")]
    public static RgbColor FromArgb(int red, int green, int blue)
    {
      RgbColor color;


      color = new RgbColor();

      color.CopyFromRgb8(red, green, blue);

      return color;
    }

    #endregion

    #region Static Fields

    /// <summary>
    /// This must stay declared above Empty, because static initializers run in source order and
    /// Empty's constructor reads _definition.
    /// </summary>
    private static readonly ColorDefinition _definition = new ColorDefinition
                                                            (
                                                              "RGB",
                                                              ColorSpace.Rgb,
                                                              new[]
                                                              {
                                                                new ColorChannelDefinition("R", Minimum, Maximum, TypeCode.Single),
                                                                new ColorChannelDefinition("G", Minimum, Maximum, TypeCode.Single),
                                                                new ColorChannelDefinition("B", Minimum, Maximum, TypeCode.Single)
                                                              }
                                                            );

    /// <summary>
    /// A shared instance flagged as empty.
    /// </summary>
    public static readonly RgbColor Empty = new RgbColor() { IsEmpty = true };

    #endregion
  }
}
