using System.ComponentModel;
using System;
using System.Drawing;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Represents an RGB colour with 16 bits per channel
  /// </summary>
  public class Rgb16Color : ColorEntry
  {
    #region Private Static Fields

    /// <summary>
    /// The channel definition is built once and shared by every instance; each channel spans
    /// Minimum to Maximum, 0 to 65535.
    /// </summary>
    private static readonly ColorDefinition _definition = new ColorDefinition(
     "RGB",
     ColorSpace.Rgb,
     new[]
     {
        new ColorChannelDefinition("R", Minimum,  Maximum, TypeCode.Int32),
        new ColorChannelDefinition("G", Minimum, Maximum, TypeCode.Int32),
        new ColorChannelDefinition("B", Minimum,  Maximum, TypeCode.Int32)
     });

    #endregion Private Static Fields

    #region Public Static Fields

    /// <summary>
    /// The maximum value for a 16 bit colour channel
    /// </summary>
    public const int Maximum = ushort.MaxValue;

    /// <summary>
    /// The minimum value for a 16 bit colour channel
    /// </summary>
    public const int Minimum = 0;

    /// <summary>
    /// An 16 bit RGB colour that represents no colour data
    /// </summary>
    public static readonly Rgb16Color Empty = new Rgb16Color { IsEmpty = true };

    #endregion Public Static Fields

    #region Public Properties

    /// <summary>
    /// Gets or sets the blue colour channel.
    /// </summary>
    /// <value>
    /// The blue colour channel.
    /// </value>
    [DefaultValue(Minimum)]
    [Category("Data")]
    public int B
    {
      // Channel 2 holds blue; the stored value is boxed, so the cast assumes UpdateChannel always
      // stores an int.
      get { return (int)base[2]; }
      set { this.UpdateChannel(2, value); }
    }

    /// <summary>
    /// Gets or sets the green colour channel.
    /// </summary>
    /// <value>
    /// The green colour channel.
    /// </value>
    [DefaultValue(Minimum)]
    [Category("Data")]
    public int G
    {
      // Channel 1 holds green.
      get { return (int)base[1]; }
      set { this.UpdateChannel(1, value); }
    }

    /// <summary>
    /// Gets or sets the colour channel specified by the zero based <paramref name="channel"/> parameter from the current <see cref="Rgb16Color"/> instance.
    /// </summary>
    /// <value>
    /// The value of the colour channel.
    /// </value>
    public int this[RgbChannel channel]
    {
      // The enum value is used directly as the channel index, so RgbChannel members must keep the
      // order red, green, blue as 0, 1, 2.
      get { return (int)base[(int)channel]; }
      set { this.UpdateChannel((int)channel, value); }
    }

    /// <summary>
    /// Gets or sets the red colour channel.
    /// </summary>
    /// <value>
    /// The red colour channel.
    /// </value>
    [DefaultValue(Minimum)]
    [Category("Data")]
    public int R
    {
      // Reads through the RgbChannel indexer while the setter writes index 0 directly; both depend
      // on Red being 0.
      get { return this[RgbChannel.Red]; }
      set { this.UpdateChannel(0, value); }
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Creates and returns a copy of this colour
    /// </summary>
    /// <returns>
    /// A <see cref="ColorEntry"/> that represents an exact copy of this instance.
    /// </returns>
    public override ColorEntry Clone()
    {
      // Goes through the copy constructor, so the name is copied as well as the three channels.
      return new Rgb16Color(this);
    }

    /// <summary>
    /// Copies the state of another instance to the current instance.
    /// </summary>
    /// <param name="r">The red colour channel.</param>
    /// <param name="g">The green colour channel.</param>
    /// <param name="b">The blue colour channel.</param>
    public override void CopyFromRgb8(int r, int g, int b)
    {
      // Scales 8-bit to 16-bit by multiplying by 256, so 255 becomes 65280 rather than 65535 and
      // the top of the range is never reached from 8-bit input.
      this.UpdateChannels(r * 256, g * 256, b * 256);
    }

    /// <summary>
    /// Gets the RGB value of the specified 32 bit colour channel.
    /// </summary>
    /// <param name="channel">Colour channel</param>
    /// <returns>Value of the colour channel.</returns>
    /// <exception cref="ArgumentOutOfRangeException">if <paramref name="channel"/> is not a valid channel</exception>
    public override byte GetRgb32(RgbaChannel channel)
    {
      // Converts each 16-bit channel down to 8 bits for callers that only understand 32-bit ARGB.
      byte result;

      switch (channel)
      {
        case RgbaChannel.Red:
          // Integer division by 256 is the inverse of the scaling in CopyFromRgb8; for example
          // 65535 / 256 = 255 and 65280 / 256 = 255.
          result = (byte)(this.R / 256);
          break;

        case RgbaChannel.Green:
          result = (byte)(this.G / 256);
          break;

        case RgbaChannel.Blue:
          result = (byte)(this.B / 256);
          break;

        // This colour has no alpha channel, so alpha is always reported as fully opaque.
        case RgbaChannel.Alpha:
          result = byte.MaxValue;
          break;

        default:
          // Any value outside the four RgbaChannel members lands here.
          throw new ArgumentOutOfRangeException(nameof(channel), channel, null);
      }

      return result;
    }

    #endregion Public Methods

    #region Public Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="Rgb16Color"/> class.
    /// </summary>
    public Rgb16Color()
      : base(_definition)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Rgb16Color"/> class.
    /// </summary>
    /// <param name="color">The color.</param>
    public Rgb16Color(Rgb8Color color)
      : this()
    {
      // The name is copied before the channels so the new colour keeps the source's label.
      this.Name = color.Name;
      this.CopyFromRgb8(color.R, color.G, color.B);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Rgb16Color"/> class.
    /// </summary>
    /// <param name="color">The color.</param>
    public Rgb16Color(Color color)
      : this(color.IsNamedColor ? color.Name : null, color)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Rgb16Color"/> class.
    /// </summary>
    /// <param name="name">Name of the colour.</param>
    /// <param name="color">The color.</param>
    public Rgb16Color(string name, Color color)
      : this()
    {
      this.Name = name;
      // Only R, G and B are taken from the Color; its alpha is dropped.
      this.CopyFromRgb8(color.R, color.G, color.B);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Rgb16Color"/> class.
    /// </summary>
    /// <param name="red">The red component value for the new <see cref="Rgb16Color"/>. Valid values are 0 through 65535.</param>
    /// <param name="green">The green component value for the new <see cref="Rgb16Color"/>. Valid values are 0 through 65535.</param>
    /// <param name="blue">The blue component value for the new <see cref="Rgb16Color"/>. Valid values are 0 through 65535.</param>
    public Rgb16Color(int red, int green, int blue)
      : this(null, red, green, blue)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Rgb16Color"/> class.
    /// </summary>
    /// <param name="name">Name of the colour, or <c>null</c> if no name is required.</param>
    /// <param name="red">The red component value for the new <see cref="Rgb16Color"/>. Valid values are 0 through 65535.</param>
    /// <param name="green">The green component value for the new <see cref="Rgb16Color"/>. Valid values are 0 through 65535.</param>
    /// <param name="blue">The blue component value for the new <see cref="Rgb16Color"/>. Valid values are 0 through 65535.</param>
    public Rgb16Color(string name, int red, int green, int blue)
      : this()
    {
      this.Name = name;
      // Values are passed through as 16-bit channel values with no scaling, unlike the Color and
      // Rgb8Color overloads.
      this.UpdateChannels(red, green, blue);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="Rgb16Color"/> class.
    /// </summary>
    /// <param name="color">The color.</param>
    public Rgb16Color(Rgb16Color color)
      : this(color.Name, color.R, color.G, color.B)
    {
    }

    #endregion Public Constructors

    #region Public Operators

    /// <summary>
    /// Converts a <see cref="Color"/> to a <see cref="Rgb16Color"/>.
    /// </summary>
    /// <param name="color">The color.</param>
    public static explicit operator Rgb16Color(Color color)
    {
      // Goes through FromArgb, so the Color's name is not kept, unlike the Color constructor.
      return FromArgb(color);
    }

    #endregion Public Operators

    #region Public Methods

    /// <summary>
    /// Creates a <see cref="Rgb16Color" /> structure from the specified 32-bit ARGB value.
    /// </summary>
    /// <param name="argb">A value specifying the 32-bit ARGB value. The alpha component is ignored.</param>
    /// <returns><see cref="Rgb16Color" />. structure that this method creates.</returns>
    public static Rgb16Color FromArgb(int argb)
    {
      Rgb16Color result;
      byte r, g, b;

      result = new Rgb16Color();

      // Extracts bits 16 to 23 as red; for 0x00FF8000 red is 255, green 128 and blue 0, and the
      // top byte (alpha) is ignored.
      r = (byte)((argb >> 16) & 0xFF);
      g = (byte)((argb >> 8) & 0xFF);
      b = (byte)(argb & 0xFF);

      // The 8-bit values are scaled to 16 bits here, so 128 becomes 32768.
      result.CopyFromRgb8(r, g, b);

      return result;
    }

    /// <summary>
    /// Creates a <see cref="Rgb16Color" /> structure from the specified colour.
    /// </summary>
    /// <param name="baseColor">A value specifying the existing colour that this method should use</param>
    /// <returns><see cref="Rgb16Color" />. structure that this method creates.</returns>
    public static Rgb16Color FromArgb(Rgb8Color baseColor)
    {
      // Resolves to the int, int, int overload, so the source is treated as 8-bit and scaled by
      // 256.
      return FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    /// <summary>
    /// Creates a <see cref="Rgb16Color" /> structure from the specified colour.
    /// </summary>
    /// <param name="baseColor">The base colour.</param>
    /// <returns><see cref="Rgb16Color" />. structure that this method creates.</returns>
    public static Rgb16Color FromArgb(Rgba8Color baseColor)
    {
      return FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    /// <summary>
    /// Creates a <see cref="Rgb16Color" /> structure from the specified colour.
    /// </summary>
    /// <param name="baseColor">The base colour.</param>
    /// <returns><see cref="Rgb16Color" />. structure that this method creates.</returns>
    public static Rgb16Color FromArgb(Color baseColor)
    {
      return FromArgb(baseColor.R, baseColor.G, baseColor.B);
    }

    /// <summary>
    /// Creates a <see cref="Rgb16Color" /> structure from the specified 8-bit RGB values (range 0-255).
    /// </summary>
    /// <param name="red">The red component value for the new <see cref="Rgb16Color" />. Valid values are 0 through 255.</param>
    /// <param name="green">The green component value for the new <see cref="Rgb16Color" />. Valid values are 0 through 255.</param>
    /// <param name="blue">The blue component value for the new <see cref="Rgb16Color" />. Valid values are 0 through 255.</param>
    /// <returns><see cref="Rgb16Color" />. structure that this method creates.</returns>
    public static Rgb16Color FromArgb(int red, int green, int blue)
    {
      Rgb16Color result;

      result = new Rgb16Color();
      // Inputs are treated as 8-bit and multiplied by 256, so values above 255 produce channels
      // above the 65535 maximum.
      result.CopyFromRgb8(red, green, blue);

      return result;
    }

    #endregion Public Methods
  }
}
