/*
 * Represents an RGB colour whose red, green and blue values are stored as channels 0, 1 and 2 of
 * the base entry. Those channels are described by one static definition with a range of 0 to 255
 * that every instance shares. It converts from System.Drawing.Color and reports 32-bit RGBA bytes
 * with a fixed, fully opaque alpha.
 */
using System;
using System.ComponentModel;
using System.Drawing;

namespace Cyotek.Drawing
{
  public class RgbColorEntry : ColorEntry
  {
    public const byte Maximum = 255;

    public const byte Minimum = 0;

    #region Constructors

    public RgbColorEntry()
    {
    }

    /// <summary>
    /// Only named colours pass on their name, so Color.Red gives the name "Red" while a colour made
    /// from ARGB values gets a null name. Alpha is dropped in both cases.
    /// </summary>
    public RgbColorEntry(Color color)
      : this(color.IsNamedColor ? color.Name : null, color)
    {
    }

    public RgbColorEntry(string name, Color color)
      : this(name, color.R, color.G, color.B)
    {
    }

    public RgbColorEntry(int red, int green, int blue)
      : this(null, red, green, blue)
    {
    }

    public RgbColorEntry(string name, int red, int green, int blue)
      : base(name)
    {
      // Set through the RgbaChannel indexer, which uses the enum's numeric value as the channel
      // index.
      this[RgbaChannel.Red] = red;
      this[RgbaChannel.Green] = green;
      this[RgbaChannel.Blue] = blue;
    }

    public RgbColorEntry(RgbColorEntry color)
      : this(color.Name, color.R, color.G, color.B)
    {
    }

    #endregion

    [Category("Data")]
    [DefaultValue(0)]
    public virtual int B
    {
      // Index 2 is the third channel, "B", in the shared definition; G and R use 1 and 0 in the
      // same way.
      get { return (int)this.GetChannelValue(2); }
      set { this.UpdateChannel(2, value); }
    }

    [Browsable(false)]
    public override ColorEntryDefinition Definition
    {
      get { return _definition; }
    }

    [Category("Data")]
    [DefaultValue(0)]
    public virtual int G
    {
      get { return (int)this.GetChannelValue(1); }
      set { this.UpdateChannel(1, value); }
    }

    /// <summary>
    /// Casts the enum straight to a channel index, so each RgbaChannel value reaches the channel at
    /// that numeric position.
    /// </summary>
    public int this[RgbaChannel channel]
    {
      get { return (int)this.GetChannelValue((int)channel); }
      set { this.UpdateChannel((int)channel, value); }
    }

    [Category("Data")]
    [DefaultValue(0)]
    public virtual int R
    {
      get { return (int)this.GetChannelValue(0); }
      set { this.UpdateChannel(0, value); }
    }

    #region Private Constants

    /// <summary>
    /// One instance shared by all RGB entries, so comparing or hashing their definitions compares
    /// this single object.
    /// </summary>
    private static readonly ColorEntryDefinition _definition = new ColorEntryDefinition(
      "RGB",
      new[]
      {
        new ColorEntryChannelDefinition("R", Minimum, Maximum),
        new ColorEntryChannelDefinition("G", Minimum, Maximum),
        new ColorEntryChannelDefinition("B", Minimum, Maximum)
      });

    #endregion

    public override ColorEntry Clone()
    {
      // Copies the name and the three channel values through the copy constructor.
      return new RgbColorEntry(this);
    }

    public override byte GetRgb32(RgbaChannel channel)
    {
      byte result;

      switch (channel)
      {
        case RgbaChannel.Red:
          result = (byte)this.R;
          break;
        case RgbaChannel.Green:
          result = (byte)this.G;
          break;
        case RgbaChannel.Blue:
          result = (byte)this.B;
          break;
        case RgbaChannel.Alpha:
          // There is no alpha channel, so the entry always reports fully opaque.
          result = 255;
          break;
        default:
          // Any value outside the four named channels is rejected.
          throw new ArgumentOutOfRangeException(nameof(channel), channel, null);
      }

      return result;
    }
  }
}
