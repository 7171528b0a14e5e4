using System;
using System.ComponentModel;
using System.Drawing;
using static System.Convert;
using static System.Math;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Represents a HSL color in the range [0, 360], [0, 1], [0, 1]
  /// </summary>
  public class Hsl360Color : ColorEntry
  {
    #region Constants

    public const int Maximum = 1;

    public const int Minimum = 0;

    /// <summary>
    /// Hue is held in degrees in [0, 360]. S and L are fractions in [0, 1].
    /// </summary>
    private static readonly ColorDefinition _definition = new ColorDefinition(@"HSL", ColorSpace.Hsl, new[]
    {
      new ColorChannelDefinition(@"H", 0, 360, TypeCode.Single),
      new ColorChannelDefinition(@"S", 0, 1, TypeCode.Single),
      new ColorChannelDefinition(@"L", 0, 1, TypeCode.Single)
    });

    #endregion

    #region Fields

    /// <summary>
    /// All channels are zero, and IsEmpty makes ToString print Empty.
    /// </summary>
    public static readonly Hsl360Color Empty = new Hsl360Color { IsEmpty = true };

    #endregion

    #region Constructors

    public Hsl360Color()
      : base(_definition)
    {
    }

    public Hsl360Color(Rgb8Color color)
        : this()
    {
      this.Name = color.Name;

      this.CopyFromRgb8(color.R, color.G, color.B);
    }

    /// <summary>
    /// Copies a existing color
    /// </summary>
    /// <param name="color">The source color.</param>
    public Hsl360Color(Color color)
        : this(color.IsNamedColor ? color.Name : null, color)
    {
    }

    /// <summary>
    /// Copies a existing color, but renames it
    /// </summary>
    /// <param name="name">The name of the color</param>
    /// <param name="color">The source color</param>
    public Hsl360Color(string name, Color color)
        : this()
    {
      this.Name = name;

      this.CopyFromRgb8(color.R, color.G, color.B);
    }

    public Hsl360Color(float h, float s, float l)
        : this(null, h, s, l)
    {
    }

    /// <summary>
    /// Explicit copy of other colour.
    /// </summary>
    /// <param name="color">The source color.</param>
    public Hsl360Color(Hsl360Color color)
        : this(color.Name, color.H, color.S, color.L)
    {
    }

    public Hsl360Color(string name, float h, float s, float l)
        : this()
    {
      this.Name = name;

      this.UpdateChannels(h, s, l);
    }

    #endregion

    #region Properties

    [Category(@"Data")]
    [DefaultValue(0)]
    public float H
    {
      get => this[(int)HslChannel.Hue];

      set => this.UpdateChannel(0, value);
    }

    public float this[HslChannel channel]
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

    #endregion

    #region Methods

    public override ColorEntry Clone() => new Hsl360Color(this);

    /// <summary>
    /// Converts to 8-bit RGB on every call, computing all three components and returning one. Alpha
    /// is always 255.
    /// </summary>
    public override byte GetRgb32(RgbaChannel channel)
    {
      byte result;

      if (channel == RgbaChannel.Red || channel == RgbaChannel.Green || channel == RgbaChannel.Blue)
      {
        byte r, g, b;

        float h = this[(int)HslChannel.Hue], s = this[(int)HslChannel.Saturation], l = this[(int)HslChannel.Lightness];

        if (Abs(s) < float.Epsilon)
        {
          // Convert.ToByte rounds to nearest with ties to even, and throws OverflowException
          // outside 0 to 255.
          g = b = r = ToByte(l * 255);
        }
        else
        {
          float v1, v2;
          // Turns degrees into a fraction of a turn; for example, 120 becomes 0.3333.
          float hue = (float)h / 360;

          // v2 and v1 are the bounds HueToRgb interpolates between. For L 0.5 and S 1, v2 = 1.5 -
          // 0.5 = 1 and v1 = 0.
          v2 = l < 0.5 ? l * (1 + s) : (l + s) - (s * l);
          v1 = 2 * l - v2;

          // Red and blue sample a third of a turn either side of the hue. At hue 0, with the
          // bounds above, this gives 255, 0, 0.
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
        result = 255;
      }
      else
      {
        throw new ArgumentOutOfRangeException(nameof(channel), channel, null);
      }

      return result;
    }

    /// <summary>
    /// Lightness is the mean of the largest and smallest components. For example, 255, 128, 0 gives
    /// L 0.5, S 1 and hue 30.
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
        // Neither saturation denominator can be zero here. max + min is 0, or 2 - max - min is 0,
        // only when max equals min, which is handled above.
        float value;

        // Calculate saturation
        s = l <= 0.5 ? delta / (max + min) : delta / (2 - max - min);

        // Calculate hue
        if (Abs(sourceR - max) < float.Epsilon)
        {
          // value is the hue as a fraction of a turn. For the example above it is (0.502 / 6) / 1
          // = 0.0837.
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

        // Red-maximum colours with blue above green give a negative fraction. For example, 255, 0,
        // 128 gives -0.0837, which wraps to 0.9163.
        if (value < 0)
        {
          value += 1;
        }
        else if (value > 1)
        {
          value -= 1;
        }

        // Truncates to whole degrees, so 30.1 is stored as 30 and a round trip can lose up to a
        // degree.
        h = (int)(value * 360);
      }

      this.UpdateChannels(h, s, l);
    }

    #endregion

    #region Operators

    public static explicit operator Hsl360Color(Color color) => Hsl360Color.FromArgb(color);

    #endregion

    #region Type Members

    /// <overloads>
    /// Creates a <see cref="Hsl360Color"/> from the specified ARGB value and color.
    /// </overloads>
    /// <summary>
    /// Creates a <see cref="Hsl360Color"/> from the specified ARGB value.
    /// </summary>
    /// <param name="argb">The ARGB value for the new <see cref="Hsl360Color"/>. The alpha is ignored.</param>
    /// <returns>The <b>Hsl360Color</b> that this method creates.</returns>
    public static Hsl360Color FromArgb(int argb)
    {
      Hsl360Color result = new Hsl360Color();
      // Bits 16-23, 8-15 and 0-7 hold red, green and blue. The top byte is dropped.
      byte red = (byte)((argb >> 16) & 0xFF);
      byte green = (byte)((argb >> 8) & 0xFF);
      byte blue = (byte)(argb & 0xFF);

      result.CopyFromRgb8(red, green, blue);

      return result;
    }

    public static Hsl360Color FromArgb(Rgb8Color baseColor) => Hsl360Color.FromArgb(baseColor.R, baseColor.G, baseColor.B);

    public static Hsl360Color FromArgb(Rgba8Color baseColor) => Hsl360Color.FromArgb(baseColor.R, baseColor.G, baseColor.B);

    public static Hsl360Color FromArgb(Color baseColor) => Hsl360Color.FromArgb(baseColor.R, baseColor.G, baseColor.B);

    /// <summary>
    /// Creates a <see cref="Hsl360Color"/> from the specified red, green and blue color values.
    /// </summary>
    /// <param name="red">The red color value.</param>
    /// <param name="green">The green color value.</param>
    /// <param name="blue">The blue color value.</param>
    /// <returns>The <b>Hsl360Color</b> that this method creates.</returns>
    public static Hsl360Color FromArgb(int red, int green, int blue)
    {
      Hsl360Color result = new Hsl360Color();

      result.CopyFromRgb8(red, green, blue);

      return result;
    }

    #endregion
  }
}
