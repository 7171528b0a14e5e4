using System;
using System.ComponentModel;

namespace Cyotek.Drawing
{
  /// <summary>
  /// CMYK color whose four channels run from 0 to 65535 and are stored as floats. Conversion scales
  /// to and from the 0-to-1 CMYK range.
  /// </summary>
  public class Cmyk16Color : ColorEntry
  {
    #region  Constants

    /// <summary>
    /// Float copy of the maximum, so the divisions below are done in floating point instead of
    /// integer arithmetic.
    /// </summary>
    private const float _maximum = ushort.MaxValue;

    /// <summary>
    /// Represents the maximum allow value of any of the CMYK color channels.
    /// </summary>
    public const int Maximum = ushort.MaxValue;

    /// <summary>
    /// Represents the minimum allow value of any of the CMYK color channels.
    /// </summary>
    public const int Minimum = 0;

    #endregion

    #region  Static Fields

    /// <summary>
    /// Channel order C, M, Y, K fixes indexes 0 to 3 for the properties and the CmykChannel
    /// indexer.
    /// </summary>
    private static readonly ColorDefinition _definition = new ColorDefinition("CMYK", ColorSpace.Cmyk, new []
                                                                                                        {
                                                                                                          new ColorChannelDefinition("C", 0, ushort.MaxValue, TypeCode.Single),
                                                                                                          new ColorChannelDefinition("M", 0, ushort.MaxValue, TypeCode.Single),
                                                                                                          new ColorChannelDefinition("Y", 0, ushort.MaxValue, TypeCode.Single),
                                                                                                          new ColorChannelDefinition("K", 0, ushort.MaxValue, TypeCode.Single)
                                                                                                        });

    /// <summary>
    /// Represents an empty CMYK color
    /// </summary>
    public static readonly Cmyk16Color Empty = new Cmyk16Color { IsEmpty = true };

    #endregion

    #region  Constructors

    /// <summary>
    /// Initializes a new instance of the Cmyk16Color class using the specified color.
    /// </summary>
    /// <param name="color">The <see cref="CmykColor"/> that defines the initial color;</param>
    public Cmyk16Color(CmykColor color)
      : this(color.Name, color)
    {
    }

    /// <summary>
    /// Initializes a new instance of the Cmyk16Color class using the specified color.
    /// </summary>
    /// <param name="name">The initial name of the color.</param>
    /// <param name="color">The <see cref="CmykColor"/> that defines the initial color;</param>
    public Cmyk16Color(string name, CmykColor color)
      : this(name, (float)Convert.ToInt32(color.C * Cmyk16Color._maximum), (float)Convert.ToInt32(color.M * Cmyk16Color._maximum), (float)Convert.ToInt32(color.Y * Cmyk16Color._maximum), (float)Convert.ToInt32(color.K * Cmyk16Color._maximum))
    {
    }

    /// <summary>
    /// Converts to 0-to-1 CMYK first, then scales each channel to 0 to 65535. The result is not
    /// rounded, so channels may hold fractional values; K 0.5 becomes 32767.5.
    /// </summary>
    public override void CopyFromRgb8(int r, int g, int b)
    {
      float c, m, y, k;

      ColorConvert.Rgb8ToCmyk(r, g, b, out c, out m, out y, out k);

      this.UpdateChannels(c * Cmyk16Color._maximum, m * Cmyk16Color._maximum, y * Cmyk16Color._maximum, k * Cmyk16Color._maximum);
    }
    /// <summary>
    /// Converts the 16-bit CMYK color to a CMYK color
    /// </summary>
    ///
    /// <returns>
    /// The equivalent <see cref="CmykColor"/>
    /// </returns>
    public CmykColor ToCmykColor()
    {
      // Dividing by 65535 maps each channel back to 0 to 1; 32767.5 becomes 0.5.
      const float scale = 1f / Cmyk16Color._maximum;
      CmykColor result;

      // Name is kept; channels are set in a single call below.
      result = new CmykColor { Name = this.Name };
      result.UpdateChannels(scale * this[CmykChannel.Cyan], scale * this[CmykChannel.Magenta], scale * this[CmykChannel.Yellow], scale * this[CmykChannel.Key]);

      return result;
    }

    /// <summary>
    /// Initializes a new instance of the Cmyk16Color class.
    /// </summary>
    public Cmyk16Color()
      : base(_definition)
    {
    }

    /// <summary>
    /// Initializes a new instance of the Cmyk16Color class using the specified color.
    /// </summary>
    /// <param name="color">The <see cref="Rgb8Color"/> that defines the initial color;</param>
    public Cmyk16Color(Rgb8Color color)
      : this()
    {
      this.Name = color.Name;
      // Alpha is not kept; there is no channel for it.
      this.CopyFromRgb8(color.R, color.G, color.B);
    }

    /// <summary>
    /// Initializes a new instance of the Cmyk16Color class using the specified color.
    /// </summary>
    /// <param name="color">The <see cref="Color"/> that defines the initial color;</param>
    public Cmyk16Color(System.Drawing.Color color)
      : this(color.IsNamedColor ? color.Name : null, color)
    {
    }

    /// <summary>
    /// Initializes a new instance of the Cmyk16Color class using the specified color.
    /// </summary>
    /// <param name="name">The initial name of the color.</param>
    /// <param name="color">The <see cref="Color"/> that defines the initial color;</param>
    public Cmyk16Color(string name, System.Drawing.Color color)
      : this()
    {
      this.Name = name;
      this.CopyFromRgb8(color.R, color.G, color.B);
    }

    /// <summary>
    /// Initializes a new instance of the Cmyk16Color class using the supplied color values
    /// </summary>
    /// <param name="red">The red value.</param>
    /// <param name="green">The green value.</param>
    /// <param name="blue">The blue value.</param>
    public Cmyk16Color(int red, int green, int blue)
      : this((string)null, red, green, blue)
    {
    }

    /// <summary>
    /// Initializes a new instance of the Cmyk16Color class using the supplied color values
    /// </summary>
    /// <param name="name">The initial name of the color.</param>
    /// <param name="red">The red value.</param>
    /// <param name="green">The green value.</param>
    /// <param name="blue">The blue value.</param>
    public Cmyk16Color(string name, int red, int green, int blue)
      : this()
    {
      this.Name = name;
      this.CopyFromRgb8(red, green, blue);
    }

    /// <summary>
    /// Initializes a new instance of the Cmyk16Color class using the supplied color values
    /// </summary>
    /// <param name="cyan">The cyan value.</param>
    /// <param name="magenta">The magenta value.</param>
    /// <param name="yellow">The yellow value.</param>
    /// <param name="key">The key value.</param>
    public Cmyk16Color(float cyan, float magenta, float yellow, float key)
      : this((string)null, cyan, magenta, yellow, key)
    {
    }

    /// <summary>
    /// Initializes a new instance of the Cmyk16Color class using the supplied color values
    /// </summary>
    /// <param name="name">The initial name of the color.</param>
    /// <param name="cyan">The cyan value.</param>
    /// <param name="magenta">The magenta value.</param>
    /// <param name="yellow">The yellow value.</param>
    /// <param name="key">The key value.</param>
    public Cmyk16Color(string name, float cyan, float magenta, float yellow, float key)
      : this()
    {
      this.Name = name;
      // Values are taken as 0-to-65535 units, not 0-to-1 fractions.
      this.UpdateChannels(cyan, magenta, yellow, key);
    }

    /// <summary>
    /// Initializes a new instance of the Cmyk16Color class from an existing Cmyk16 color.
    /// </summary>
    /// <param name="color">A Cmyk16Color which will be used to set the initial color values.</param>
    public Cmyk16Color(Cmyk16Color color)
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
      // The enum value is used as the channel index, so CmykChannel must follow the C, M, Y, K
      // order of the definition.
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
      // Index 3 is the fourth channel in the definition, black / key.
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
      return new Cmyk16Color(this);
    }

    /// <inheritdoc />
    public override byte GetRgb32(RgbaChannel channel)
    {
      switch (channel)
      {
        case RgbaChannel.Red:
          // Channels are scaled to 0 to 1 before conversion, because CmykToRgb8 takes the same
          // 0-to-1 inputs that CmykColor passes it. Each RGB channel comes from one ink plus K.
          return (byte)ColorConvert.CmykToRgb8(this.C / Cmyk16Color._maximum, this.K / Cmyk16Color._maximum);
        case RgbaChannel.Green:
          return (byte)ColorConvert.CmykToRgb8(this.M / Cmyk16Color._maximum, this.K / Cmyk16Color._maximum);
        case RgbaChannel.Blue:
          return (byte)ColorConvert.CmykToRgb8(this.Y / Cmyk16Color._maximum, this.K / Cmyk16Color._maximum);
        case RgbaChannel.Alpha:
          // No alpha channel exists, so the result is always opaque.
          return byte.MaxValue;
        default:
          throw new ArgumentOutOfRangeException("channel", channel, null);
      }
    }

    /// <summary>
    /// Performs an explicit conversion from <see cref="Color"/> to <see cref="Cmyk16Color"/>.
    /// </summary>
    /// <param name="color">The color.</param>
    /// <returns>
    /// The result of the conversion.
    /// </returns>
    public static explicit operator Cmyk16Color(System.Drawing.Color color)
    {
      return Cmyk16Color.FromArgb(color);
    }

    /// <summary>
    /// Creates a new Cmyk16Color from an ARGB value.
    /// </summary>
    /// <param name="argb">An ARGB color value.</param>
    /// <returns>The new Cmyk16Color.</returns>
    public static Cmyk16Color FromArgb(int argb)
    {
      Cmyk16Color result;
      byte r;
      byte g;
      byte b;

      result = new Cmyk16Color();

      // Alpha in bits 24 to 31 is dropped; only the RGB bytes are used.
      r = (byte)((argb >> 16) & 0xFF);
      g = (byte)((argb >> 8) & 0xFF);
      b = (byte)(argb & 0xFF);

      result.CopyFromRgb8(r, g, b);

      return result;
    }

    /// <summary>
    /// Creates a new Cmyk16Color from an Rgb color.
    /// </summary>
    /// <param name="baseColor">The base <see cref="Rgb8Color"/>.</param>
    /// <returns>The new Cmyk16Color.</returns>
    public static Cmyk16Color FromArgb(Rgb8Color baseColor)
    {
      return Cmyk16Color.FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    /// <summary>
    /// Creates a new Cmyk16Color from an Rgba color.
    /// </summary>
    /// <param name="baseColor">The base Color.</param>
    /// <returns>The new Cmyk16Color.</returns>
    public static Cmyk16Color FromArgb(Rgba8Color baseColor)
    {
      return Cmyk16Color.FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    /// <summary>
    /// Creates a new Cmyk16Color from e Color.
    /// </summary>
    /// <param name="baseColor">The base Color.</param>
    /// <returns>The new Cmyk16Color.</returns>
    public static Cmyk16Color FromArgb(System.Drawing.Color baseColor)
    {
      return Cmyk16Color.FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    /// <summary>
    /// Creates a new Cmyk16Color from the specified RGB color values.
    /// </summary>
    /// <param name="red">The red.</param>
    /// <param name="green">The green.</param>
    /// <param name="blue">The blue.</param>
    /// <returns>The new Cmyk16Color.</returns>
    public static Cmyk16Color FromArgb(int red, int green, int blue)
    {
      Cmyk16Color result;

      result = new Cmyk16Color();
      result.CopyFromRgb8(red, green, blue);

      return result;
    }

    #endregion
  }
}
