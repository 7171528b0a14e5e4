using System;
using System.ComponentModel;
using System.Drawing;
using static System.Convert;
using static System.Math;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Represents a HSLA color in the range [0, 1], [0, 1], [0, 1] + [0, 1]
  /// </summary>
  public class HslaColor : ColorEntry
  {
    #region Constants

    public const int Maximum = 1;

    public const int Minimum = 0;

    /// <summary>
    /// All four channels, hue included, are fractions in [0, 1]. A hue of 0.5 means 180 degrees.
    /// </summary>
    private static readonly ColorDefinition _definition = new ColorDefinition(@"HSLA", ColorSpace.Hsla, new[]
    {
      new ColorChannelDefinition(@"H", 0, 1, TypeCode.Single),
      new ColorChannelDefinition(@"S", 0, 1, TypeCode.Single),
      new ColorChannelDefinition(@"L", 0, 1, TypeCode.Single),
      new ColorChannelDefinition(@"A", 0, 1, TypeCode.Single)
    });

    #endregion

    #region Fields

    public static readonly HslaColor Empty = new HslaColor { IsEmpty = true };

    #endregion

    #region Constructors

    public HslaColor()
      : base(_definition)
    {
    }

    public HslaColor(Rgb8Color color)
      : this()
    {
      this.Name = color.Name;

      this.CopyFromRgb8(color.R, color.G, color.B);
    }

    /// <summary>
    /// Copies a existing color, but renames it
    /// </summary>
    /// <param name="name">The name of the color</param>
    /// <param name="color">The source color</param>
    public HslaColor(string name, Color color)
      : this(color, color.A)
    {
      // This runs after the chained constructor, so it replaces any known-colour name, even with
      // null.
      this.Name = name;
    }

    public HslaColor(Color color)
      : this(color, color.A)
    {
    }

    /// <summary>
    /// alpha is an 8-bit value from 0 to 255, scaled to [0, 1] by CopyFromRgba8. A name is taken
    /// only from known named colours.
    /// </summary>
    public HslaColor(Color color, int alpha)
      : this()
    {
      if (color.IsNamedColor)
      {
        this.Name = color.Name;
      }

      this.CopyFromRgba8(color.R,  color.G,  color.B,  alpha);
    }

    public HslaColor(float h, float s, float l)
      : this(null, h, s, l)
    {
    }

    public HslaColor(HslaColor color)
      : this(color.Name, color.H, color.S, color.L, color.A)
    {
    }

    /// <summary>
    /// Colours built without an alpha are opaque, with A = 1.
    /// </summary>
    public HslaColor(string name, float h, float s, float l)
      : this(name, h, s, l, 1)
    {
    }

    public HslaColor(float h, float s, float l, float a)
      : this(null, h, s, l, a)
    {
    }

    public HslaColor(string name, float h, float s, float l, float a)
      : this()
    {
      this.Name = name;

      this.UpdateChannels(h, s, l, a);
    }

    #endregion

    #region Properties

    [Category(@"Data")]
    [DefaultValue(0)]
    public float H
    {
      get => this[(int)HslaChannel.Hue];

      set => this.UpdateChannel(0, value);
    }

    public float this[HslaChannel channel]
    {
      get => this[(int)channel];

      set => this.UpdateChannel((int)channel, value);
    }

    [Category(@"Data")]
    [DefaultValue(0)]
    public float S
    {
      get => this[1];

      set => this.UpdateChannel(1, value);
    }

    [Category(@"Data")]
    [DefaultValue(0)]
    public float L
    {
      get => this[2];

      set => this.UpdateChannel(2, value);
    }

    [Category(@"Data")]
    [DefaultValue(0)]
    public float A
    {
      get => this[3];

      set => this.UpdateChannel(3, value);
    }

    #endregion

    #region Methods

    public override ColorEntry Clone() => new HslaColor(this);

    public override byte GetRgb32(RgbaChannel channel)
    {
      byte result;

      if (channel == RgbaChannel.Red || channel == RgbaChannel.Green || channel == RgbaChannel.Blue)
      {
        byte r, g, b;

        // Dividing by 1/360 turns the fractional hue into degrees, and the division by 360 below
        // turns it back. For example, 0.25 becomes 90 and then 0.25 again.
        float h = this[(int)HslaChannel.Hue] / (1F / 360), s = this[(int)HslaChannel.Saturation], l = this[(int)HslaChannel.Lightness];

        if (Abs(s) < float.Epsilon)
        {
          g = b = r = ToByte(l * 255);
        }
        else
        {
          float v1, v2;
          float hue = (float)h / 360;

          v2 = l < 0.5 ? l * (1 + s) : (l + s) - (s * l);
          v1 = 2 * l - v2;

          // Shares HueToRgb with HslColor. The ± 0.333333 offsets stand for a third of a turn.
          r = ToByte(255 * HslColor.HueToRgb(v1, v2, hue + 0.333333f));
          g = ToByte(255 * HslColor.HueToRgb(v1, v2, hue));
          b = ToByte(255 * HslColor.HueToRgb(v1, v2, hue - 0.333333f));
        }

        if (channel == RgbaChannel.Red)
        {
          result = r;
        }
        else if (channel == RgbaChannel.Green)
        {
          result = g;
        }
        else
        {
          result = b;
        }
      }
      else if (channel == RgbaChannel.Alpha)
      {
        // An A of 0.5 gives 127.5, which ToByte rounds to even, giving 128.
        result = ToByte(this.A * 255);
      }
      else
      {
        throw new ArgumentOutOfRangeException(nameof(channel), channel, null);
      }

      return result;
    }

    /// <summary>
    /// Uses the same RGB-to-HSL steps as Hsl360Color, then scales the hue to a fraction. Alpha is
    /// always reset to 1.
    /// </summary>
    public override void CopyFromRgb8(int r, int g, int b)
    {
      float h, s, l;
      float sourceR = r / 255f;
      float sourceG = g / 255f;
      float sourceB = b / 255f;
      float min = Math.Min(Math.Min(sourceR, sourceG), sourceB);
      float max = Math.Max(Math.Max(sourceR, sourceG), sourceB);
      float delta = max - min;

      // Calculate lightness
      l = (max + min) / 2;

      // if no colour, then hue and saturation are zero
      if (Abs(delta) < float.Epsilon)
      {
        h = 0;
        s = 0;
      }
      else
      {
        float value;

        // Calculate saturation
        s = l <= 0.5 ? delta / (max + min) : delta / (2 - max - min);

        // Calculate hue
        if (Abs(sourceR - max) < float.Epsilon)
        {
          value = ((sourceG - sourceB) / 6) / delta;
        }
        else if (Abs(sourceG - max) < float.Epsilon)
        {
          value = (1.0f / 3) + ((sourceB - sourceR) / 6) / delta;
        }
        else
        {
          value = (2.0f / 3) + ((sourceR - sourceG) / 6) / delta;
        }

        if (value < 0)
        {
          value += 1;
        }
        else if (value > 1)
        {
          value -= 1;
        }

        // Hue is truncated to whole degrees first, so it moves in steps of 1/360.
        h = (int)(value * 360);
      }

      // The hue is stored as a fraction of a turn; for example, 30 degrees becomes 0.0833.
      h *= 1F / 360;

      // All four channels are written at once, so A becomes 1 and a single all-properties change
      // is raised.
      this.UpdateChannels(h, s, l, 1);
    }

    public override void CopyFromRgba8(int r, int g, int b, int a)
    {
      // CopyFromRgb8 resets A to 1, so alpha must be assigned after it. For example, an a of 128
      // gives 0.502. An a outside 0 to 255 makes the A setter throw.
      this.CopyFromRgb8(r, g, b);
      this.A = a / 255f;
    }

    #endregion

    #region Operators

    public static explicit operator HslaColor(Color color) => HslaColor.FromArgb(color);

    #endregion

    #region Type Members

    /// <overloads>
    /// Creates a <see cref="HslaColor"/> from the specified ARGB value and color.
    /// </overloads>
    /// <summary>
    /// Creates a <see cref="HslaColor"/> from the specified ARGB value.
    /// </summary>
    /// <param name="argb">The ARGB value for the new <see cref="HslaColor"/>.</param>
    /// <returns>The <b>HslaColor</b> that this method creates.</returns>
    public static HslaColor FromArgb(int argb)
    {
      HslaColor result = new HslaColor();
      byte red = (byte)((argb >> 16) & 0xFF);
      byte green = (byte)((argb >> 8) & 0xFF);
      byte blue = (byte)(argb & 0xFF);
      // Unlike HslColor.FromArgb(int), this keeps the top byte as alpha.
      byte alpha = (byte)((argb >> 24) & 0xFF);

      result.CopyFromRgba8(red, green, blue, alpha);

      return result;
    }

    public static HslaColor FromArgb(Rgb8Color baseColor) => HslaColor.FromArgb(baseColor.R, baseColor.G, baseColor.B);

    /// <summary>
    /// Alpha is passed first, matching the alpha-first overload below.
    /// </summary>
    public static HslaColor FromArgb(Rgba8Color baseColor) => HslaColor.FromArgb(baseColor.A, baseColor.R, baseColor.G, baseColor.B);

    /// <summary>
    /// baseColor.A is not used, so the result is opaque.
    /// </summary>
    public static HslaColor FromArgb(Color baseColor) => HslaColor.FromArgb(baseColor.R, baseColor.G, baseColor.B);

    /// <summary>
    /// Creates a <see cref="HslaColor"/> from the specified red, green and blue color values.
    /// </summary>
    /// <param name="red">The red color value.</param>
    /// <param name="green">The green color value.</param>
    /// <param name="blue">The blue color value.</param>
    /// <returns>The <b>HslaColor</b> that this method creates.</returns>
    public static HslaColor FromArgb(int red, int green, int blue)
    {
      HslaColor result = new HslaColor();

      result.CopyFromRgb8(red, green, blue);

      return result;
    }

    /// <summary>
    /// Creates a <see cref="HslaColor"/> from the specified alpha value and base color.
    /// </summary>
    /// <param name="alpha">The alpha color value.</param>
    /// <param name="baseColor">The base color value.</param>
    /// <returns>The <b>HslaColor</b> that this method creates.</returns>
    public static HslaColor FromArgb(int alpha, Color baseColor) => HslaColor.FromArgb(alpha, baseColor.R, baseColor.G, baseColor.B);

    public static HslaColor FromArgb(int alpha, Rgb8Color baseColor) => HslaColor.FromArgb(alpha, baseColor.R, baseColor.G, baseColor.B);

    public static HslaColor FromArgb(int alpha, Rgba8Color baseColor) => HslaColor.FromArgb(alpha, baseColor.R, baseColor.G, baseColor.B);

    /// <summary>
    /// Creates a <see cref="HslaColor"/> from the specified alpha, red, green and blue color values.
    /// </summary>
    /// <param name="alpha">The alpha color value.</param>
    /// <param name="red">The red color value.</param>
    /// <param name="green">The green color value.</param>
    /// <param name="blue">The blue color value.</param>
    /// <returns>The <b>HslaColor</b> that this method creates.</returns>
    public static HslaColor FromArgb(int alpha, int red, int green, int blue)
    {
      HslaColor result = new HslaColor();

      // CopyFromRgba8 takes alpha last, unlike this method's parameters.
      result.CopyFromRgba8(red, green, blue, alpha);

      return result;
    }

    #endregion
  }
}
