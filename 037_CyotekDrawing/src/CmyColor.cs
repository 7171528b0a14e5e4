using System;
using System.ComponentModel;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Color with cyan, magenta and yellow channels, each a float from 0 to 1. Values are stored
  /// through the base channel storage, so the channel definition below sets their range and order.
  /// </summary>
  public class CmyColor : ColorEntry
  {
    #region  Constants

    /// <summary>
    /// Represents the maximum allow value of any of the CMY color channels.
    /// </summary>
    public const int Maximum = 1;

    /// <summary>
    /// Represents the minimum allow value of any of the CMY color channels.
    /// </summary>
    public const int Minimum = 0;

    #endregion

    #region  Static Fields

    /// <summary>
    /// Channel order here fixes the indexes 0, 1 and 2 that the C, M and Y properties and the
    /// CmyChannel indexer read and write.
    /// </summary>
    private static readonly ColorDefinition _definition = new ColorDefinition("CMY", ColorSpace.Cmy, new[]
                                                                                                      {
                                                                                                        new ColorChannelDefinition("C", 0, 1, TypeCode.Single),
                                                                                                        new ColorChannelDefinition("M", 0, 1, TypeCode.Single),
                                                                                                        new ColorChannelDefinition("Y", 0, 1, TypeCode.Single)
                                                                                                      });

    /// <summary>
    /// Represents an empty CMY color
    /// </summary>
    public static readonly CmyColor Empty = new CmyColor { IsEmpty = true };

    #endregion

    #region  Constructors

    /// <summary>
    /// Initializes a new instance of the CmyColor class.
    /// </summary>
    public CmyColor()
      : base(_definition)
    {
    }

    /// <summary>
    /// Initializes a new instance of the CmyColor class using the specified color.
    /// </summary>
    /// <param name="color">The <see cref="Rgb8Color"/> that defines the initial color;</param>
    public CmyColor(Rgb8Color color)
      : this()
    {
      // The name is set before the channels, so a change notification raised by the channel update
      // already sees the copied name.
      this.Name = color.Name;
      // Only the red, green and blue values are copied; alpha has no CMY channel.
      this.CopyFromRgb8(color.R, color.G, color.B);
    }

    /// <summary>
    /// Initializes a new instance of the CmyColor class using the specified color.
    /// </summary>
    /// <param name="color">The <see cref="Color"/> that defines the initial color;</param>
    public CmyColor(System.Drawing.Color color)
      : this(color.IsNamedColor ? color.Name : null, color)
    {
    }

    /// <summary>
    /// Initializes a new instance of the CmyColor class using the specified color.
    /// </summary>
    /// <param name="name">The initial name of the color.</param>
    /// <param name="color">The <see cref="Color"/> that defines the initial color;</param>
    public CmyColor(string name, System.Drawing.Color color)
      : this()
    {
      this.Name = name;
      this.CopyFromRgb8(color.R, color.G, color.B);
    }

    /// <summary>
    /// Initializes a new instance of the CmyColor class using the supplied color values
    /// </summary>
    /// <param name="red">The red value.</param>
    /// <param name="green">The green value.</param>
    /// <param name="blue">The blue value.</param>
    public CmyColor(int red, int green, int blue)
      : this((string)null, red, green, blue)
    {
    }

    /// <summary>
    /// Initializes a new instance of the CmyColor class using the supplied color values
    /// </summary>
    /// <param name="name">The initial name of the color.</param>
    /// <param name="red">The red value.</param>
    /// <param name="green">The green value.</param>
    /// <param name="blue">The blue value.</param>
    public CmyColor(string name, int red, int green, int blue)
      : this()
    {
      this.Name = name;
      this.CopyFromRgb8(red, green, blue);
    }

    /// <summary>
    /// Initializes a new instance of the CmyColor class using the supplied color values
    /// </summary>
    /// <param name="cyan">The cyan value.</param>
    /// <param name="magenta">The magenta value.</param>
    /// <param name="yellow">The yellow value.</param>
    public CmyColor(float cyan, float magenta, float yellow)
      : this((string)null, cyan, magenta, yellow)
    {
    }

    /// <summary>
    /// Initializes a new instance of the CmyColor class using the supplied color values
    /// </summary>
    /// <param name="name">The initial name of the color.</param>
    /// <param name="cyan">The cyan value.</param>
    /// <param name="magenta">The magenta value.</param>
    /// <param name="yellow">The yellow value.</param>
    public CmyColor(string name, float cyan, float magenta, float yellow)
      : this()
    {
      this.Name = name;
      // Values are passed as given; any range check is left to the base channel update.
      this.UpdateChannels(cyan, magenta, yellow);
    }

    /// <summary>
    /// Initializes a new instance of the CmyColor class from an existing Cmy color.
    /// </summary>
    /// <param name="color">A CmyColor which will be used to set the initial color values.</param>
    public CmyColor(CmyColor color)
      : this(color.Name, color.C, color.M, color.Y)
    {
    }

    #endregion

    #region  Instance Properties

    /// <summary>
    /// Gets or sets the cyan.
    /// </summary>
    /// <value>The cyan.</value>
    /// <exception cref="ArgumentOutOfRangeException">The <see cref="CyanChannel"/> is read only.
    /// </exception>
    [Category("Data")]
    [DefaultValue(0)]
    public float C
    {
      // Reads through the CmyChannel indexer, which assumes Cyan casts to index 0 to match the
      // setter's hard-coded index.
      get { return this[CmyChannel.Cyan]; }
      set { this.UpdateChannel(0, value); }
    }

    /// <summary>
    /// Gets the value of the specified channel.
    /// </summary>
    /// <value>The color channel value.</value>
    /// <exception cref="ArgumentOutOfRangeException">The <paramref name="channel"/> parameter is not a valid CmyChannel value.
    ///   <para>-or-</para>
    ///   <para>The <paramref name="channel"/> is a derived channel and is read-only.</para>
    /// </exception>
    public float this[CmyChannel channel]
    {
      // The enum value is used directly as the channel index, so CmyChannel must list Cyan,
      // Magenta and Yellow in the same order as the definition.
      get { return base[(int)channel]; }
      set { this.UpdateChannel((int)channel, value); }
    }

    /// <summary>
    /// Gets or sets the magenta.
    /// </summary>
    /// <value>The magenta.</value>
    /// <exception cref="ArgumentOutOfRangeException">The <see cref="MagentaChannel"/> is read only.
    /// </exception>
    [Category("Data")]
    [DefaultValue(0)]
    public float M
    {
      get { return base[1]; }
      set { this.UpdateChannel(1, value); }
    }

    /// <summary>
    /// Gets or sets the yellow.
    /// </summary>
    /// <value>The yellow.</value>
    /// <exception cref="ArgumentOutOfRangeException">The <see cref="YellowyChannel"/> is read only.
    /// </exception>
    [Category("Data")]
    [DefaultValue(0)]
    public float Y
    {
      get { return base[2]; }
      set { this.UpdateChannel(2, value); }
    }

    #endregion

    #region  Instance Methods

    /// <inheritdoc />
    public override ColorEntry Clone()
    {
      return new CmyColor(this);
    }

    /// <inheritdoc />
    public override byte GetRgb32(RgbaChannel channel)
    {
      // Each RGB channel depends on just one CMY channel, so red comes from cyan alone, green from
      // magenta and blue from yellow.
      switch (channel)
      {
        case RgbaChannel.Red:
          return (byte)ColorConvert.CmyToRgb8(this.C);
        case RgbaChannel.Green:
          return (byte)ColorConvert.CmyToRgb8(this.M);
        case RgbaChannel.Blue:
          return (byte)ColorConvert.CmyToRgb8(this.Y);
        case RgbaChannel.Alpha:
          // CMY has no alpha, so every converted color is fully opaque.
          return byte.MaxValue;
        default:
          throw new ArgumentOutOfRangeException("channel", channel, null);
      }
    }

    /// <summary>
    /// Performs an explicit conversion from <see cref="Color"/> to <see cref="CmyColor"/>.
    /// </summary>
    /// <param name="color">The color.</param>
    /// <returns>
    /// The result of the conversion.
    /// </returns>
    public static explicit operator CmyColor(System.Drawing.Color color)
    {
      return CmyColor.FromArgb(color);
    }

    /// <summary>
    /// Creates a new CmyColor from an ARGB value.
    /// </summary>
    /// <param name="argb">An ARGB color value.</param>
    /// <returns>The new CmyColor.</returns>
    public static CmyColor FromArgb(int argb)
    {
      CmyColor result;
      byte r;
      byte g;
      byte b;

      result = new CmyColor();

      // Bits 16 to 23 give red, 8 to 15 green and 0 to 7 blue; the alpha byte in bits 24 to 31 is
      // dropped. For example 0x80FF8000 gives r 255, g 128, b 0.
      r = (byte)((argb >> 16) & 0xFF);
      g = (byte)((argb >> 8) & 0xFF);
      b = (byte)(argb & 0xFF);

      result.CopyFromRgb8(r, g, b);

      return result;
    }

    /// <summary>
    /// Creates a new CmyColor from an Rgb color.
    /// </summary>
    /// <param name="baseColor">The base <see cref="Rgb8Color"/>.</param>
    /// <returns>The new CmyColor.</returns>
    public static CmyColor FromArgb(Rgb8Color baseColor)
    {
      // Only R, G and B are passed, so this resolves to the three-int overload rather than the
      // packed-ARGB one.
      return CmyColor.FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    /// <summary>
    /// Creates a new CmyColor from an Rgba color.
    /// </summary>
    /// <param name="baseColor">The base Color.</param>
    /// <returns>The new CmyColor.</returns>
    public static CmyColor FromArgb(Rgba8Color baseColor)
    {
      // Alpha from the Rgba8Color is dropped.
      return CmyColor.FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    /// <summary>
    /// Creates a new CmyColor from e Color.
    /// </summary>
    /// <param name="baseColor">The base Color.</param>
    /// <returns>The new CmyColor.</returns>
    public static CmyColor FromArgb(System.Drawing.Color baseColor)
    {
      return CmyColor.FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    /// <summary>
    /// Creates a new CmyColor from the specified RGB color values.
    /// </summary>
    /// <param name="red">The red.</param>
    /// <param name="green">The green.</param>
    /// <param name="blue">The blue.</param>
    /// <returns>The new CmyColor.</returns>
    public static CmyColor FromArgb(int red, int green, int blue)
    {
      CmyColor result;

      result = new CmyColor();
      result.CopyFromRgb8(red, green, blue);

      return result;
    }

    /// <inheritdoc />
    public override void CopyFromRgb8(int r, int g, int b)
    {
      float c, m, y;

      // Converts 0 to 255 integer channels into 0 to 1 floats for cyan, magenta and yellow.
      ColorConvert.Rgb8ToCmy(r, g, b, out c, out m, out y);

      // All three channels are written in one call instead of one channel at a time.
      this.UpdateChannels(c, m, y);
    }

    /// <summary>
    /// Converts the CMY color to a CMYK color
    /// </summary>
    ///
    /// <returns>
    /// The equivalent <see cref="CmykColor"/>
    /// </returns>
    public CmykColor ToCmykColor()
    {
      // Pulls the shared black component out of CMY. K is the smallest of C, M and Y, and the rest
      // is rescaled to the range left over.
      float c;
      float m;
      float y;
      float k;

      c = this[CmyChannel.Cyan];
      m = this[CmyChannel.Magenta];
      y = this[CmyChannel.Yellow];
      // Starts at 1, the channel maximum, so any channel below 1 lowers it.
      k = 1;

      if (c < k)
      {
        k = c;
      }

      if (m < k)
      {
        k = m;
      }

      if (y < k)
      {
        k = y;
      }

      // When all three channels are 1 the color is pure black, and 1 - k would be zero, so the
      // channels are set to 0 rather than divided.
      if (k == 1)
      {
        c = 0;
        m = 0;
        y = 0;
      }
      else
      {
        // Example: C 0.6, M 0.4, Y 0.8 gives K 0.4, then C (0.6 - 0.4) / 0.6 = 0.333, M 0, Y
        // 0.667.
        c = (c - k) / (1 - k);
        m = (m - k) / (1 - k);
        y = (y - k) / (1 - k);
      }

      // The name carries over to the new CMYK color.
      return new CmykColor(this.Name, c, m, y, k);
    }
    #endregion
  }
}
