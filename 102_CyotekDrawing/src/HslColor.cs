using System;
using System.ComponentModel;
using System.Drawing;
using static System.Convert;
using static System.Math;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Represents a HSL color in the range [0, 1], [0, 1], [0, 1].
  /// </summary>
  public class HslColor : ColorEntry
  {
    #region Constants

    public const int Maximum = 1;

    public const int Minimum = 0;

    /// <summary>
    /// Hue is stored as a fraction of a turn in [0, 1], not in degrees as in Hsl360Color.
    /// </summary>
    private static readonly ColorDefinition _definition = new ColorDefinition(@"HSL", ColorSpace.Hsl, new[]
      {
        new ColorChannelDefinition(@"H", 0, 1, TypeCode.Single),
        new ColorChannelDefinition(@"S", 0, 1, TypeCode.Single),
        new ColorChannelDefinition(@"L", 0, 1, TypeCode.Single)
      });

    #endregion

    #region Fields

    /// <summary>
    /// All channels are zero, and IsEmpty makes ToString print Empty.
    /// </summary>
    public static readonly HslColor Empty = new HslColor { IsEmpty = true };

    #endregion

    #region Constructors

    public HslColor()
      : base(_definition)
    {
    }

    public HslColor(Rgb8Color color)
        : this()
    {
      this.Name = color.Name;

      this.CopyFromRgb8(color.R, color.G, color.B);
    }

    /// <summary>
    /// Copies a existing color
    /// </summary>
    /// <param name="color">The source color.</param>
    public HslColor(Color color)
        : this(color.IsNamedColor ? color.Name : null, color)
    {
    }

    /// <summary>
    /// Copies a existing color, but renames it
    /// </summary>
    /// <param name="name">The name of the color</param>
    /// <param name="color">The source color</param>
    public HslColor(string name, Color color)
        : this()
    {
      this.Name = name;

      this.CopyFromRgb8(color.R, color.G, color.B);
    }

    public HslColor(float h, float s, float l)
        : this(null, h, s, l)
    {
    }

    /// <summary>
    /// Explicit copy of other colour.
    /// </summary>
    /// <param name="color">The source color.</param>
    public HslColor(HslColor color)
        : this(color.Name, color.H, color.S, color.L)
    {
    }

    public HslColor(string name, float h, float s, float l)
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

    public override ColorEntry Clone() => new HslColor(this);

    public override byte GetRgb32(RgbaChannel channel)
    {
      byte result;

      if (channel == RgbaChannel.Red || channel == RgbaChannel.Green || channel == RgbaChannel.Blue)
      {
        byte r, g, b;

        // The hue goes to degrees and back to a fraction below. For example, 0.25 becomes 90 and
        // then 0.25 again.
        float h = this[(int)HslChannel.Hue] / (1F / 360), s = this[(int)HslChannel.Saturation], l = this[(int)HslChannel.Lightness];

        if (Abs(s) < float.Epsilon)
        {
          // With no saturation, all three components equal the lightness. For example, L 0.5 gives
          // 127.5, which rounds to 128.
          g = b = r = ToByte(l * 255);
        }
        else
        {
          float v1, v2;
          float hue = (float)h / 360;

          // For L 0.5 and S 1, v2 = 1 and v1 = 0, so a hue of 0 gives 255, 0, 0.
          v2 = l < 0.5 ? l * (1 + s) : (l + s) - (s * l);
          v1 = 2 * l - v2;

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
    /// Returns one RGB component in [v1, v2] for a hue offset vH, given as a fraction of a turn. It
    /// is shared by all three HSL types.
    /// </summary>
    internal static float HueToRgb(float v1, float v2, float vH)
    {
      // A single wrap is enough here, because callers pass a hue in [0, 1] plus or minus a third,
      // which stays within [-1/3, 4/3].
      if (vH < 0)
      {
        vH += 1;
      }

      if (vH > 1)
      {
        vH -= 1;
      }

      // The component rises from v1 over the first sixth, holds v2 up to half a turn, and falls
      // back to v1 by two thirds. For example, a vH of 1/12 gives v1 + (v2 - v1) / 2.
      if ((6 * vH) < 1)
      {
        return v1 + (v2 - v1) * 6 * vH;
      }

      if ((2 * vH) < 1)
      {
        return v2;
      }

      if ((3 * vH) < 2)
      {
        return v1 + (v2 - v1) * ((2.0f / 3) - vH) * 6;
      }

      return v1;
    }

    /// <summary>
    /// Works out lightness, saturation and hue from the 0 to 255 components. The hue is truncated
    /// to whole degrees and then stored as a fraction.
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

        h = (int)(value * 360);
      }

      // 30 degrees is stored as 30 / 360 = 0.0833.
      h *= 1F / 360;

      this.UpdateChannels(h, s, l);
    }

    #endregion

    #region Operators

    public static explicit operator HslColor(Color color) => HslColor.FromArgb(color);

    #endregion

    #region Type Members

    /// <overloads>
    /// Creates a <see cref="HslColor"/> from the specified ARGB value and color.
    /// </overloads>
    /// <summary>
    /// Creates a <see cref="HslColor"/> from the specified ARGB value.
    /// </summary>
    /// <param name="argb">The ARGB value for the new <see cref="HslColor"/>. The alpha is ignored.</param>
    /// <returns>The <b>HslColor</b> that this method creates.</returns>
    public static HslColor FromArgb(int argb)
    {
      HslColor result = new HslColor();
      // Bits 16-23, 8-15 and 0-7 hold red, green and blue. The top byte is dropped.
      byte red = (byte)((argb >> 16) & 0xFF);
      byte green = (byte)((argb >> 8) & 0xFF);
      byte blue = (byte)(argb & 0xFF);

      result.CopyFromRgb8(red, green, blue);

      return result;
    }

    public static HslColor FromArgb(Rgb8Color baseColor) => HslColor.FromArgb(baseColor.R, baseColor.G, baseColor.B);

    /// <summary>
    /// This type has no alpha channel, so baseColor.A is dropped.
    /// </summary>
    public static HslColor FromArgb(Rgba8Color baseColor) => HslColor.FromArgb(baseColor.R, baseColor.G, baseColor.B);

    public static HslColor FromArgb(Color baseColor) => HslColor.FromArgb(baseColor.R, baseColor.G, baseColor.B);

    /// <summary>
    /// Creates a <see cref="HslColor"/> from the specified red, green and blue color values.
    /// </summary>
    /// <param name="red">The red color value.</param>
    /// <param name="green">The green color value.</param>
    /// <param name="blue">The blue color value.</param>
    /// <returns>The <b>HslColor</b> that this method creates.</returns>
    public static HslColor FromArgb(int red, int green, int blue)
    {
      HslColor result = new HslColor();

      result.CopyFromRgb8(red, green, blue);

      return result;
    }

    #endregion
  }
}
