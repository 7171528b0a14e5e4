/*
 * Represents an HSL colour with hue, saturation and lightness all held as fractions from 0 to 1.
 * The channels are stored in a ColorEntry built from a shared static definition. Constructors and
 * FromArgb overloads set the channels through UpdateChannels, directly or via CopyFromRgb8, and
 * GetRgb32 converts back one RGB channel per call. The class also hosts HueToRgb, the piecewise
 * hue ramp that Hsl360Color and HslaColor call too. Alpha is not stored and always reads back as
 * 255.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Cyotek.Drawing
{
  public class HslColor : ColorEntry
  {
    #region Private Member Declarations

    /// <summary>
    /// Uses the same channel order and colour space as Hsl360Color, but the hue range here is 0 to
    /// 1 instead of 0 to 360.
    /// </summary>
    private static readonly ColorDefinition _definition;

    #endregion

    #region Public Constants

    public const int Maximum = 1;

    public const int Minimum = 0;

    #endregion

    #region Public Fields

    public static readonly HslColor Empty;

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
    /// Only named colours carry their name across; any other colour gets a null name.
    /// </summary>
    public HslColor(Color color)
      : this(color.IsNamedColor ? color.Name : null, color)
    {
    }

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

    #region Publc Properties

    /// <summary>
    /// Hue is a fraction of a full turn, so 0.5 means 180 degrees.
    /// </summary>
    [Category("Data"), DefaultValue(0)]
    public float H
    {
      get { return this[HslChannel.Hue]; }
      set { this.UpdateChannel(0, value); }
    }

    public float this[HslChannel channel]
    {
      get { return base[(int)channel]; }
      set { this.UpdateChannel((int)channel, value); }
    }

    [Category("Data"), DefaultValue(0)]
    public float S
    {
      get { return base[1]; }
      set { this.UpdateChannel(1, value); }
    }

    [Category("Data"), DefaultValue(0)]
    public float L
    {
      get { return base[2]; }
      set { this.UpdateChannel(2, value); }
    }

    #endregion

    #region Public Methods

    public override ColorEntry Clone()
    {
      return new HslColor(this);
    }

    public override byte GetRgb32(RgbaChannel channel)
    {
      byte result;

      if (channel == RgbaChannel.Red || channel == RgbaChannel.Green || channel == RgbaChannel.Blue)
      {
        byte r; // result
        byte g; // result
        byte b; // result

        float hValue; // actual angular value ie red != 0, 360 == red (0 and 360 would both be red despite being mathematically distinct)
        float s; // saturation
        float l; // lightness

        // Dividing by 1/360 turns the stored fraction into degrees, and the line further down
        // divides by 360 again. The round trip hands the fraction to the ramp: 0.25 becomes 90 and
        // then 0.25 again.
        hValue = this[HslChannel.Hue] / ((float)1 / 360);

        s = base[1];
        l = base[2];

        // No saturation means a grey, so all three channels are 255 * l.
        if (Math.Abs(s) < float.Epsilon)
        {
          b = g = r = Convert.ToByte(255 * l);
        }
        else
        {
          float v1;
          float v2;
          float hue;

          hue = hValue / 360;

          // These are the lower and upper bounds of the hue ramp; red, green and blue sample the
          // hue at +1/3, 0 and -1/3 of a turn.
          v2 = (l < 0.5) ? (l * (1 + s)) : ((l + s) - (s * l));
          v1 = 2 * l - v2;

          r = Convert.ToByte(255 * HueToRgb(v1, v2, hue + (1.0f / 3)));
          g = Convert.ToByte(255 * HueToRgb(v1, v2, hue));
          b = Convert.ToByte(255 * HueToRgb(v1, v2, hue - (1.0f / 3)));
        }

        if (channel == RgbaChannel.Red)
          result = r;
        else if (channel == RgbaChannel.Green)
          result = g;
        else
          result = b;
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
    /// Converts the same way as the degree-based variant and truncates the hue to whole degrees. It
    /// then scales the hue down to a fraction, so stored hues fall on 1/360 steps; orange (255,
    /// 128, 0) stores 30/360 ≈ 0.0833.
    /// </summary>
    public override void CopyFromRgb8(int r, int g, int b)
    {
      float h, s, l;
      float float_r, float_g, float_b, v_max, v_min, del_max;

      float_r = r / 255f; //RGB from 0 to 255
      float_g = g / 255f;
      float_b = b / 255f;

      v_min = Math.Min(Math.Min(float_r, float_g), float_b); //Min. value of RGB
      v_max = Math.Max(Math.Max(float_r, float_g), float_b); //Max. value of RGB
      del_max = v_max - v_min; //Delta RGB value

      l = (v_max + v_min) / 2; // lightness

      if (Math.Abs(del_max) < float.Epsilon) //This is a gray, no chroma...
      {
        h = 0; //HSL results from 0 to 360
        s = 0;
      }
      else //Chromatic data...
      {
        if (l <= 0.5)
          s = del_max / (v_max + v_min); // saturation
        else
          s = del_max / (2 - v_max - v_min);

        if (Math.Abs(float_r - v_max) < float.Epsilon)
          h = (float_g - float_b) / 6 / del_max;
        else if (Math.Abs(float_g - v_max) < float.Epsilon)
          h = (1.0f / 3) + (float_b - float_r) / 6 / del_max;
        else
          h = (2.0f / 3) + (float_r - float_g) / 6 / del_max;

        if (h < 0)
          h++;
        else if (h > 1)
          h--;

        h = (int)(h * 360f); // whole degrees
      }

      // Multiplying by 1/360 maps degrees back into the 0..1 channel range; greys keep hue 0.
      h = h * ((float)1 / 360);

      this.UpdateChannels(h, s, l);
    }

    #endregion

    #region Overloaded Operators

    public static explicit operator HslColor(Color color)
    {
      return FromArgb(color);
    }

    #endregion

    #region Public Static Methods

    // based on http://en.literateprograms.org/RGB_to_HSL_color_space_conversion_%28C_Sharp%29#HSL_to_RGB
    internal static float HueToRgb(float v1, float v2, float vH)
    {
      // For hues in 0..1 the sample position lies between -1/3 and 4/3, so a single wrap brings it
      // into 0..1. After that the result follows a trapezoid: it ramps up from v1 to v2 over the
      // first sixth, holds v2 until one half, ramps back down until two thirds, and stays at v1
      // for the rest.
      if (vH < 0)
        vH += 1;

      if (vH > 1)
        vH -= 1;

      // Example with v1 = 0 and v2 = 1: vH = 0.1 returns 0.6, vH = 0.4 returns 1, vH = 0.6 returns
      // about 0.4, and vH = 0.8 returns 0.
      if ((6 * vH) < 1)
        return v1 + (v2 - v1) * 6 * vH;

      if ((2 * vH) < 1)
        return v2;

      if ((3 * vH) < 2)
        return v1 + (v2 - v1) * ((2.0f / 3) - vH) * 6;

      return v1;
    }

    /// <summary>
    /// The alpha byte in the top bits is masked away and never read.
    /// </summary>
    public static HslColor FromArgb(int argb)
    {
      HslColor baseColor;

      baseColor = new HslColor();

      byte red = (byte)((argb & 0xff0000) >> 16);
      byte green = (byte)((argb & 0x00ff00) >> 8);
      byte blue = (byte)(argb & 0x0000ff);

      baseColor.CopyFromRgb8(red, green, blue);

      return baseColor;
    }

    public static HslColor FromArgb(Rgb8Color baseColor)
    {
      return FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    public static HslColor FromArgb(Rgba8Color baseColor)
    {
      return FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    public static HslColor FromArgb(Color baseColor)
    {
      return FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    public static HslColor FromArgb(int red, int green, int blue)
    {
      HslColor result;

      result = new HslColor();
      result.CopyFromRgb8(red, green, blue);

      return result;
    }

    #endregion

    #region Static Constructor

    static HslColor()
    {
      _definition = new ColorDefinition("HSL",
                                        ColorSpace.Hsl,
                                        new[]
                                        {
                                          new ColorChannelDefinition("H", 0, 1, TypeCode.Single), new ColorChannelDefinition("S", 0, 1, TypeCode.Single),
                                          new ColorChannelDefinition("L", 0, 1, TypeCode.Single)
                                        });
      // Runs after _definition is assigned, because the instance constructor hands _definition to
      // the base.
      HslColor.Empty = new HslColor { IsEmpty = true };
    }

    #endregion
  }
}
