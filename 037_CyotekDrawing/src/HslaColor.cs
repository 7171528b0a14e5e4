/*
 * Represents an HSL colour with an alpha channel, all four channels held as fractions from 0 to 1
 * in a ColorEntry built from a shared static definition. CopyFromRgb8 converts from RGB and always
 * resets alpha to fully opaque. CopyFromRgba8 calls it and only then sets alpha, so alpha must be
 * applied after the colour channels. GetRgb32 converts back one channel per call using
 * HslColor.HueToRgb and scales alpha to a byte. FromArgb overloads that take three colour values
 * come out opaque, while the ones that also take an alpha from 0 to 255 keep it.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Cyotek.Drawing
{
  public class HslaColor : ColorEntry
  {
    #region Private Member Declarations

    /// <summary>
    /// Four channels in the order H, S, L, A, each ranging from 0 to 1.
    /// </summary>
    private static readonly ColorDefinition _definition;

    #endregion

    #region Public Constants

    public const int Maximum = 1;

    public const int Minimum = 0;

    #endregion

    #region Public Fields

    public static readonly HslaColor Empty;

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
    /// The chained constructor may already have set the name for a named colour; the body then
    /// overwrites it with the given name, even when that name is null.
    /// </summary>
    public HslaColor(string name, Color color)
      : this(color, color.A)
    {
      this.Name = name;
    }

    public HslaColor(Color color)
      : this(color, color.A)
    {
    }

    /// <summary>
    /// alpha is an int from 0 to 255 that CopyFromRgba8 divides by 255. A named colour also brings
    /// its name along.
    /// </summary>
    public HslaColor(Color color, int alpha)
      : this()
    {
      if (color.IsNamedColor)
        this.Name = color.Name;

      this.CopyFromRgba8(color.R, color.G, color.B, alpha);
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
    /// Alpha defaults to 1, which is fully opaque.
    /// </summary>
    public HslaColor(string name, float h, float s, float l)
      : this(name, h, s, l, 1f)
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

    #region Publc Properties

    [Category("Data"), DefaultValue(0)]
    public float H
    {
      get { return this[HslaChannel.Hue]; }
      set { this.UpdateChannel(0, value); }
    }

    public float this[HslaChannel channel]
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

    /// <summary>
    /// Alpha is stored as a fraction; 0.5 reads back from GetRgb32 as 128.
    /// </summary>
    [Category("Data"), DefaultValue(0)]
    public float A
    {
      get { return base[3]; }
      set { this.UpdateChannel(3, value); }
    }

    #endregion

    #region Public Methods

    public override ColorEntry Clone()
    {
      return new HslaColor(this);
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

        // Turns the stored fraction into degrees, and the division by 360 below turns it back, so
        // 0.25 passes through as 90 and returns as 0.25.
        hValue = this[HslaChannel.Hue] / ((float)1 / 360);

        s = base[1];
        l = base[2];

        // No saturation means a grey, so all three colour channels are 255 * l.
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

          // These are the ramp bounds; the three channels sample the hue at +1/3, 0 and -1/3 of a
          // turn.
          v2 = (l < 0.5) ? (l * (1 + s)) : ((l + s) - (s * l));
          v1 = 2 * l - v2;

          r = Convert.ToByte(255 * HslColor.HueToRgb(v1, v2, hue + (1.0f / 3)));
          g = Convert.ToByte(255 * HslColor.HueToRgb(v1, v2, hue));
          b = Convert.ToByte(255 * HslColor.HueToRgb(v1, v2, hue - (1.0f / 3)));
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
        // Alpha is scaled to a byte in the same rounding way as the colour channels; A = 1 gives
        // 255.
        result = Convert.ToByte(this.A * 255);
      }
      else
      {
        throw new ArgumentOutOfRangeException(nameof(channel), channel, null);
      }

      return result;
    }

    /// <summary>
    /// Converts to whole-degree hue, then to a 0..1 fraction, and writes alpha as 1. CopyFromRgba8
    /// depends on overwriting that alpha afterwards.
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

      // Maps degrees back into the 0..1 hue range; greys keep hue 0.
      h = h * ((float)1 / 360);

      this.UpdateChannels(h, s, l, 1f);
    }

    /// <summary>
    /// Order matters here: CopyFromRgb8 writes alpha 1, so A is set only afterwards. For example, a
    /// = 128 gives about 0.502.
    /// </summary>
    public override void CopyFromRgba8(int r, int g, int b, int a)
    {
      this.CopyFromRgb8(r, g, b);
      this.A = a / 255f;
    }

    #endregion

    #region Overloaded Operators

    public static explicit operator HslaColor(Color color)
    {
      return FromArgb(color);
    }

    #endregion

    #region Public Static Methods

    /// <summary>
    /// Unlike the HSL types without alpha, this reads alpha from the top byte of argb. 0xff000000
    /// is a uint literal, so the mask is done in long arithmetic, which keeps the top byte intact
    /// even when argb is negative. For example, 0x80FF0000 gives alpha 128 and pure red.
    /// </summary>
    public static HslaColor FromArgb(int argb)
    {
      HslaColor baseColor;

      baseColor = new HslaColor();

      byte red = (byte)((argb & 0xff0000) >> 16);
      byte green = (byte)((argb & 0x00ff00) >> 8);
      byte blue = (byte)(argb & 0x0000ff);
      byte alpha = (byte)((argb & 0xff000000) >> 24);

      baseColor.CopyFromRgba8(red, green, blue, alpha);

      return baseColor;
    }

    public static HslaColor FromArgb(Rgb8Color baseColor)
    {
      return FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    /// <summary>
    /// Keeps the source alpha by routing through the four-int overload.
    /// </summary>
    public static HslaColor FromArgb(Rgba8Color baseColor)
    {
      return FromArgb(baseColor.A, baseColor.R, baseColor.G, baseColor.B);
    }

    /// <summary>
    /// Goes through the three-value overload, so the result is opaque whatever baseColor.A is.
    /// </summary>
    public static HslaColor FromArgb(Color baseColor)
    {
      return FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    /// <summary>
    /// CopyFromRgb8 leaves alpha at 1, so the result is opaque.
    /// </summary>
    public static HslaColor FromArgb(int red, int green, int blue)
    {
      HslaColor result;

      result = new HslaColor();
      result.CopyFromRgb8(red, green, blue);

      return result;
    }

    /// <summary>
    /// The given alpha is used in place of the source colour's own alpha.
    /// </summary>
    public static HslaColor FromArgb(int alpha, Color baseColor)
    {
      return FromArgb(alpha, baseColor.R, baseColor.G, baseColor.B);
    }

    public static HslaColor FromArgb(int alpha, Rgb8Color baseColor)
    {
      return FromArgb(alpha, baseColor.R, baseColor.G, baseColor.B);
    }

    public static HslaColor FromArgb(int alpha, Rgba8Color baseColor)
    {
      return FromArgb(alpha, baseColor.R, baseColor.G, baseColor.B);
    }

    public static HslaColor FromArgb(int alpha, int red, int green, int blue)
    {
      HslaColor result;

      result = new HslaColor();
      result.CopyFromRgba8(red, green, blue, alpha);

      return result;
    }

    #endregion

    #region Static Constructor

    static HslaColor()
    {
      _definition = new ColorDefinition("HSLA",
                                        ColorSpace.Hsla,
                                        new[]
                                        {
                                          new ColorChannelDefinition("H", 0, 1, TypeCode.Single), new ColorChannelDefinition("S", 0, 1, TypeCode.Single),
                                          new ColorChannelDefinition("L", 0, 1, TypeCode.Single), new ColorChannelDefinition("A", 0, 1, TypeCode.Single)
                                        });
      // Runs after _definition is assigned, because the instance constructor hands _definition to
      // the base.
      HslaColor.Empty = new HslaColor { IsEmpty = true };
    }

    #endregion
  }
}
