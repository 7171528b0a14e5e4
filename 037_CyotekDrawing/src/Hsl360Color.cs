/*
 * Represents an HSL colour whose hue is held in degrees from 0 to 360 and whose saturation and
 * lightness are fractions from 0 to 1. The three channels are stored in a ColorEntry built from a
 * shared static definition. Constructors and FromArgb overloads set the channels through
 * UpdateChannels, either directly or via CopyFromRgb8. GetRgb32 converts back to RGB one channel
 * per call, using HslColor.HueToRgb. Alpha is not stored and always reads back as 255.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Cyotek.Drawing
{
  public class Hsl360Color : ColorEntry
  {
    #region Private Member Declarations

    /// <summary>
    /// Describes the three channels and their ranges. Every instance constructor passes it to the
    /// base, so it must be assigned before any instance exists.
    /// </summary>
    private static readonly ColorDefinition _definition;

    #endregion

    #region Public Constants

    public const int Maximum = 1;

    public const int Minimum = 0;

    #endregion

    #region Public Fields

    /// <summary>
    /// Shared instance flagged IsEmpty, created in the static constructor.
    /// </summary>
    public static readonly Hsl360Color Empty;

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
    /// Only named colours carry their name across; any other colour gets a null name.
    /// </summary>
    public Hsl360Color(Color color)
      : this(color.IsNamedColor ? color.Name : null, color)
    {
    }

    /// <summary>
    /// The given name wins even when color is a named colour; pass null for no name.
    /// </summary>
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

    #region Publc Properties

    /// <summary>
    /// Channels are stored by position in the order the definition lists them: 0 hue, 1 saturation,
    /// 2 lightness.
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
      return new Hsl360Color(this);
    }

    /// <summary>
    /// Recomputes the full RGB triple on every call and returns only the requested channel, so
    /// reading all three channels runs the conversion three times.
    /// </summary>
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

        // Hue is already in degrees here, so no scaling is needed before the division by 360
        // below.
        hValue = (float)this[HslChannel.Hue];

        s = base[1];
        l = base[2];

        // Zero saturation is a grey, so every channel is the lightness scaled to a byte. For
        // example, l = 0.5 gives 127.5, which Convert.ToByte rounds to even, giving 128.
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

          // v2 and v1 are the upper and lower bounds the hue ramp moves between, and the three
          // channels sample the hue a third of a turn apart. For pure red (h 0, s 1, l 0.5): v2 =
          // 1 and v1 = 0. Red samples 1/3 and gets v2, so 255, while green samples 0 and gets v1,
          // so 0.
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
        result = 255;
      }
      else
      {
        throw new ArgumentOutOfRangeException(nameof(channel), channel, null);
      }

      return result;
    }

    /// <summary>
    /// Standard RGB to HSL. Lightness is the midpoint of the largest and smallest components,
    /// saturation is their spread relative to lightness, and hue depends on which component is
    /// largest. Example: orange (255, 128, 0) gives l = 0.5, s = 1 and h = (128/255)/6 ≈ 0.0837,
    /// which becomes 30 degrees.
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

        // When red is largest and blue exceeds green, the hue comes out negative; adding one turn
        // brings it back into 0..1.
        if (h < 0)
          h++;
        else if (h > 1)
          h--;

        // The cast truncates toward zero rather than rounding, so the hue is stored in whole
        // degrees.
        h = (int)(h * 360f); // whole degrees
      }

      this.UpdateChannels(h, s, l);
    }

    #endregion

    #region Overloaded Operators

    public static explicit operator Hsl360Color(Color color)
    {
      return FromArgb(color);
    }

    #endregion

    #region Public Static Methods

    /// <summary>
    /// Only the low 24 bits are read; the alpha byte is ignored because this type has no alpha
    /// channel.
    /// </summary>
    public static Hsl360Color FromArgb(int argb)
    {
      Hsl360Color baseColor;

      baseColor = new Hsl360Color();

      byte red = (byte)((argb & 0xff0000) >> 16);
      byte green = (byte)((argb & 0x00ff00) >> 8);
      byte blue = (byte)(argb & 0x0000ff);

      baseColor.CopyFromRgb8(red, green, blue);

      return baseColor;
    }

    public static Hsl360Color FromArgb(Rgb8Color baseColor)
    {
      return FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    public static Hsl360Color FromArgb(Rgba8Color baseColor)
    {
      return FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    public static Hsl360Color FromArgb(Color baseColor)
    {
      return FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    public static Hsl360Color FromArgb(int red, int green, int blue)
    {
      Hsl360Color result;

      result = new Hsl360Color();
      result.CopyFromRgb8(red, green, blue);

      return result;
    }

    #endregion

    #region Static Constructor

    static Hsl360Color()
    {
      _definition = new ColorDefinition("HSL",
                                        ColorSpace.Hsl,
                                        new[]
                                        {
                                          new ColorChannelDefinition("H", 0, 360, TypeCode.Single), new ColorChannelDefinition("S", 0, 1, TypeCode.Single),
                                          new ColorChannelDefinition("L", 0, 1, TypeCode.Single)
                                        });
      // Runs after _definition is assigned, because the instance constructor hands _definition to
      // the base.
      Hsl360Color.Empty = new Hsl360Color { IsEmpty = true };
    }

    #endregion
  }
}
