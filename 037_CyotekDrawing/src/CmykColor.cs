using System;
using System.ComponentModel;

namespace Cyotek.Drawing
{
  /// <summary>
  /// CMYK color with four float channels from 0 to 1, in the order C, M, Y, K.
  /// </summary>
  public class CmykColor : ColorEntry
  {
    #region  Constants

    /// <summary>
    /// Represents the maximum allow value of any of the CMYK color channels.
    /// </summary>
    public const int Maximum = 1;

    /// <summary>
    /// Represents the minimum allow value of any of the CMYK color channels.
    /// </summary>
    public const int Minimum = 0;

    #endregion

    #region  Static Fields

    /// <summary>
    /// Channel order here matches the hard-coded indexes 0 to 3 used by the properties.
    /// </summary>
    private static readonly ColorDefinition _definition = new ColorDefinition("CMYK", ColorSpace.Cmyk, new[]
                                                                                                        {
                                                                                                          new ColorChannelDefinition("C", 0, 1, TypeCode.Single),
                                                                                                          new ColorChannelDefinition("M", 0, 1, TypeCode.Single),
                                                                                                          new ColorChannelDefinition("Y", 0, 1, TypeCode.Single),
                                                                                                          new ColorChannelDefinition("K", 0, 1, TypeCode.Single)
                                                                                                        });

    /// <summary>
    /// Represents an empty CMYK color
    /// </summary>
    public static readonly CmykColor Empty = new CmykColor { IsEmpty = true };

    #endregion

    #region  Constructors

    /// <summary>
    /// Initializes a new instance of the CmykColor class.
    /// </summary>
    public CmykColor()
      : base(_definition)
    {
    }

    /// <summary>
    /// Initializes a new instance of the CmykColor class using the specified color.
    /// </summary>
    /// <param name="color">The <see cref="Rgb8Color"/> that defines the initial color;</param>
    public CmykColor(Rgb8Color color)
      : this()
    {
      this.Name = color.Name;
      this.CopyFromRgb8(color.R, color.G, color.B);
    }

    /// <summary>
    /// Initializes a new instance of the CmykColor class using the specified color.
    /// </summary>
    /// <param name="color">The <see cref="Color"/> that defines the initial color;</param>
    public CmykColor(System.Drawing.Color color)
      : this(color.IsNamedColor ? color.Name : null, color)
    {
    }

    /// <summary>
    /// Initializes a new instance of the CmykColor class using the specified color.
    /// </summary>
    /// <param name="name">The initial name of the color.</param>
    /// <param name="color">The <see cref="Color"/> that defines the initial color;</param>
    public CmykColor(string name, System.Drawing.Color color)
      : this()
    {
      this.Name = name;
      this.CopyFromRgb8(color.R, color.G, color.B);
    }

    /// <summary>
    /// Initializes a new instance of the CmykColor class using the supplied color values
    /// </summary>
    /// <param name="red">The red value.</param>
    /// <param name="green">The green value.</param>
    /// <param name="blue">The blue value.</param>
    public CmykColor(int red, int green, int blue)
      : this((string)null, red, green, blue)
    {
    }

    /// <summary>
    /// Initializes a new instance of the CmykColor class using the supplied color values
    /// </summary>
    /// <param name="name">The initial name of the color.</param>
    /// <param name="red">The red value.</param>
    /// <param name="green">The green value.</param>
    /// <param name="blue">The blue value.</param>
    public CmykColor(string name, int red, int green, int blue)
      : this()
    {
      this.Name = name;
      this.CopyFromRgb8(red, green, blue);
    }

    /// <summary>
    /// Initializes a new instance of the CmykColor class using the supplied color values
    /// </summary>
    /// <param name="cyan">The cyan value.</param>
    /// <param name="magenta">The magenta value.</param>
    /// <param name="yellow">The yellow value.</param>
    /// <param name="key">The key value.</param>
    public CmykColor(float cyan, float magenta, float yellow, float key)
      : this((string)null, cyan, magenta, yellow, key)
    {
    }

    /// <summary>
    /// Initializes a new instance of the CmykColor class using the supplied color values
    /// </summary>
    /// <param name="name">The initial name of the color.</param>
    /// <param name="cyan">The cyan value.</param>
    /// <param name="magenta">The magenta value.</param>
    /// <param name="yellow">The yellow value.</param>
    /// <param name="key">The key value.</param>
    public CmykColor(string name, float cyan, float magenta, float yellow, float key)
      : this()
    {
      this.Name = name;
      this.UpdateChannels(cyan, magenta, yellow, key);
    }

    /// <summary>
    /// Initializes a new instance of the CmykColor class from an existing Cmyk color.
    /// </summary>
    /// <param name="color">A CmykColor which will be used to set the initial color values.</param>
    public CmykColor(CmykColor color)
      : this(color.Name, color.C, color.M, color.Y, color.K)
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
      get { return this[CmykChannel.Cyan]; }
      set { this.UpdateChannel(0, value); }
    }

    /// <summary>
    /// Gets the value of the specified channel.
    /// </summary>
    /// <value>The color channel value.</value>
    /// <exception cref="ArgumentOutOfRangeException">The <paramref name="channel"/> parameter is not a valid CmykChannel value.
    ///   <para>-or-</para>
    ///   <para>The <paramref name="channel"/> is a derived channel and is read-only.</para>
    /// </exception>
    public float this[CmykChannel channel]
    {
      get { return base[(int)channel]; }
      set { this.UpdateChannel((int)channel, value); }
    }

    /// <summary>
    /// Gets or sets the black / key.
    /// </summary>
    /// <value>The black / key.</value>
    /// <exception cref="ArgumentOutOfRangeException">The <see cref="BlackKChannel"/> is read only.
    /// </exception>
    [Category("Data")]
    [DefaultValue(0)]
    public float K
    {
      get { return base[3]; }
      set { this.UpdateChannel(3, value); }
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
      return new CmykColor(this);
    }

    public override void CopyFromRgb8(int r, int g, int b)
    {
      float c, m, y, k;

      // Returns 0-to-1 values for cyan, magenta, yellow and key from 0-to-255 integer input.
      ColorConvert.Rgb8ToCmyk(r, g, b, out c, out m, out y, out k);

      this.UpdateChannels(c, m, y, k);
    }

    /// <inheritdoc />
    public override byte GetRgb32(RgbaChannel channel)
    {
      switch (channel)
      {
        case RgbaChannel.Red:
          // Each RGB channel combines one ink with the shared K value; C and K drive red.
          return (byte)ColorConvert.CmykToRgb8(this.C, this.K);
        case RgbaChannel.Green:
          return (byte)ColorConvert.CmykToRgb8(this.M, this.K);
        case RgbaChannel.Blue:
          return (byte)ColorConvert.CmykToRgb8(this.Y, this.K);
        case RgbaChannel.Alpha:
          // CMYK carries no alpha, so the result is always opaque.
          return byte.MaxValue;
        default:
          throw new ArgumentOutOfRangeException("channel", channel, null);
      }
    }

    /// <summary>
    /// Performs an explicit conversion from <see cref="Color"/> to <see cref="CmykColor"/>.
    /// </summary>
    /// <param name="color">The color.</param>
    /// <returns>
    /// The result of the conversion.
    /// </returns>
    public static explicit operator CmykColor(System.Drawing.Color color)
    {
      return CmykColor.FromArgb(color);
    }

    /// <summary>
    /// Creates a new CmykColor from an ARGB value.
    /// </summary>
    /// <param name="argb">An ARGB color value.</param>
    /// <returns>The new CmykColor.</returns>
    public static CmykColor FromArgb(int argb)
    {
      CmykColor result;
      byte r;
      byte g;
      byte b;

      result = new CmykColor();

      // The top byte, alpha, is ignored; e.g. 0xFF102030 gives r 16, g 32, b 48.
      r = (byte)((argb >> 16) & 0xFF);
      g = (byte)((argb >> 8) & 0xFF);
      b = (byte)(argb & 0xFF);

      result.CopyFromRgb8(r, g, b);

      return result;
    }

    /// <summary>
    /// Creates a new CmykColor from an Rgb color.
    /// </summary>
    /// <param name="baseColor">The base <see cref="Rgb8Color"/>.</param>
    /// <returns>The new CmykColor.</returns>
    public static CmykColor FromArgb(Rgb8Color baseColor)
    {
      return CmykColor.FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    /// <summary>
    /// Creates a new CmykColor from an Rgba color.
    /// </summary>
    /// <param name="baseColor">The base Color.</param>
    /// <returns>The new CmykColor.</returns>
    public static CmykColor FromArgb(Rgba8Color baseColor)
    {
      // Alpha from the Rgba8Color is discarded.
      return CmykColor.FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    /// <summary>
    /// Creates a new CmykColor from e Color.
    /// </summary>
    /// <param name="baseColor">The base Color.</param>
    /// <returns>The new CmykColor.</returns>
    public static CmykColor FromArgb(System.Drawing.Color baseColor)
    {
      return CmykColor.FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    /// <summary>
    /// Creates a new CmykColor from the specified RGB color values.
    /// </summary>
    /// <param name="red">The red.</param>
    /// <param name="green">The green.</param>
    /// <param name="blue">The blue.</param>
    /// <returns>The new CmykColor.</returns>
    public static CmykColor FromArgb(int red, int green, int blue)
    {
      CmykColor result;

      result = new CmykColor();
      result.CopyFromRgb8(red, green, blue);

      return result;
    }

    #endregion
  }
}
