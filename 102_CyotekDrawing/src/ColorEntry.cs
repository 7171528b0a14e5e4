/*
 * Holds a color as float channel values whose count, names and ranges come from a ColorDefinition,
 * and leaves conversion to and from 8-bit RGB to subclasses. Writes go through UpdateChannel,
 * UpdateChannels or UpdateAssignment, which skip values within float.Epsilon of the current one
 * and raise PropertyChanging and PropertyChanged around real changes. Hue, saturation, brightness,
 * ARGB packing and the ToColor and ToRgb8Color conversions all read channels through the abstract
 * GetRgb32, so they behave the same for every subclass. Equality compares runtime type, ordinal
 * name and each channel within float.Epsilon.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;

namespace Cyotek.Drawing
{
  public abstract class ColorEntry : INotifyPropertyChanging, INotifyPropertyChanged, IEquatable<ColorEntry>
  {
    #region Constants

    /// <summary>
    /// Each shift places one byte in the packed ARGB int: alpha in bits 24–31, red 16–23, green
    /// 8–15 and blue 0–7.
    /// </summary>
    private const int _argbAlphaShift = 24;
    private const int _argbBlueShift = 0;
    private const int _argbGreenShift = 8;
    private const int _argbRedShift = 16;

    #endregion

    #region Fields

    /// <summary>
    /// Keys for the EventHandlerList are static, so every instance looks up its handlers by the
    /// same object references.
    /// </summary>
    private static readonly object _eventPropertyChanged = new object();

    private static readonly object _eventPropertyChanging = new object();

    /// <summary>
    /// A null property name tells listeners that any property may have changed; UpdateChannels
    /// raises this shared instance after a batch write.
    /// </summary>
    private static readonly PropertyChangedEventArgs _allPropertiesChangedEventArgs = new PropertyChangedEventArgs(null);

    private static readonly PropertyChangingEventArgs _allPropertiesChangingEventArgs = new PropertyChangingEventArgs(null);

    private readonly ColorDefinition _definition;

    /// <summary>
    /// Sized once from ChannelCount in the constructor, so index i always matches Channels[i].
    /// </summary>
    private readonly float[] _values;

    /// <summary>
    /// Created lazily by Events on the first subscription, so it stays null for entries with no
    /// handlers.
    /// </summary>
    private EventHandlerList _events;

    private bool _isEmpty;

    private string _name;

    #endregion

    #region Constructors

    protected ColorEntry(ColorDefinition definition)
    {
      this._definition = definition;
      // Every channel starts at 0f, whatever the channel's Minimum is.
      this._values = new float[this._definition.ChannelCount];
    }

    #endregion

    #region Events

    [Category("Property Changed")]
    public event PropertyChangedEventHandler PropertyChanged
    {
      add => this.Events.AddHandler(_eventPropertyChanged, value);

      // Remove reads the field directly, so unsubscribing never allocates the handler list.
      remove => this._events?.RemoveHandler(_eventPropertyChanged, value);
    }

    [Category("Property Changed")]
    public event PropertyChangingEventHandler PropertyChanging
    {
      add => this.Events.AddHandler(_eventPropertyChanging, value);

      remove => this._events?.RemoveHandler(_eventPropertyChanging, value);
    }

    #endregion

    #region Properties

    [Browsable(false)]
    public ColorDefinition Definition => this._definition;

    [Browsable(false)]
    public bool IsEmpty
    {
      get => this._isEmpty;

      // Only this assembly can mark an entry empty; setting it changes no channel and raises no
      // event.
      internal set => this._isEmpty = value;
    }

    /// <summary>
    /// Reading an index outside the array throws IndexOutOfRangeException, while writing validates
    /// through UpdateChannel and throws ArgumentOutOfRangeException.
    /// </summary>
    public float this[int channel]
    {
      get => this._values[channel];

      set => this.UpdateChannel(channel, value);
    }

    protected EventHandlerList Events => this._events ?? (this._events = new EventHandlerList());

    [Category("Data")]
    [DefaultValue(null)]
    public string Name
    {
      get => this._name;

      set => this.UpdateAssignment(ref this._name, value, nameof(this.Name));
    }

    #endregion

    #region Methods

    public abstract ColorEntry Clone();

    public abstract void CopyFromRgb8(int r, int g, int b);

    public void CopyFromRgb8(Rgb8Color color) => this.CopyFromRgb8(color.R, color.G, color.B);

    public void CopyFromRgb8(Color color) => this.CopyFromRgb8(color.R, color.G, color.B);

    /// <summary>
    /// The default drops alpha; types with an alpha channel override this.
    /// </summary>
    public virtual void CopyFromRgba8(int r, int g, int b, int a) => this.CopyFromRgb8(r, g, b);

    public void CopyFromRgba8(Rgba8Color color) => this.CopyFromRgba8(color.R, color.G, color.B, color.A);

    public void CopyFromRgba8(Color color) => this.CopyFromRgba8(color.R, color.G, color.B, color.A);

    public override bool Equals(object obj)
    {
      bool result;

      if (!object.ReferenceEquals(this, obj))
      {
        ColorEntry other;

        // Null or a non-ColorEntry object gives false; another ColorEntry goes to the typed
        // Equals.
        result = (other = obj as ColorEntry) != null && this.Equals(other);
      }
      else
      {
        result = true;
      }

      return result;
    }

    /// <summary>
    /// Returns HSL lightness, (max + min) / 2 over the 0–1 scaled RGB bytes; for example RGB (255,
    /// 0, 0) gives max 1, min 0 and 0.5.
    /// </summary>
    public virtual float GetBrightness()
    {
      byte r = this.GetRgb32(RgbaChannel.Red);
      int gDiv = this.GetRgb32(RgbaChannel.Green);
      int bDiv = this.GetRgb32(RgbaChannel.Blue);
      float rf = (float)r / 255f;
      float gf = (float)gDiv / 255f;
      float bf = (float)bDiv / 255f;
      float max = rf;
      float min = rf;

      if (gf > max)
      {
        max = gf;
      }

      if (bf > max)
      {
        max = bf;
      }

      if (gf < min)
      {
        min = gf;
      }

      if (bf < min)
      {
        min = bf;
      }

      // Calculate luminosity.
      return (max + min) / 2;
    }

    public override int GetHashCode()
    {
      // FNV offset basis and prime, multiplied then XORed with each channel's hash; unchecked lets
      // the product wrap instead of throwing.
      int hash = unchecked((int)2166136261);

      for (int i = 0; i < this.Definition.ChannelCount; i++)
      {
        hash = unchecked((hash * 16777619) ^ this._values[i].GetHashCode());
      }

      return hash;
    }

    /// <summary>
    /// Returns degrees in [0, 360); grays return 0 early, which also keeps delta nonzero for the
    /// divisions below. Example: (0, 255, 0) has green as max, so h = 2 + 0 = 2, times 60 = 120.
    /// </summary>
    public virtual float GetHue()
    {
      int r = this.GetRgb32(RgbaChannel.Red);
      int g = this.GetRgb32(RgbaChannel.Green);
      int b = this.GetRgb32(RgbaChannel.Blue);

      if ((r == g) && (g == b))
      {
        return 0;
      }

      float rd = (float)r / 255;
      float gd = (float)g / 255;
      float bd = (float)b / 255;
      float max = rd;
      float min = rd;
      float h;

      if (gd > max)
      {
        max = gd;
      }

      if (bd > max)
      {
        max = bd;
      }

      if (gd < min)
      {
        min = gd;
      }

      if (bd < min)
      {
        min = bd;
      }

      float delta = max - min;

      // max was copied from one of the three values, so one branch matches; red wins ties, then
      // green.
      if (System.Math.Abs(rd - max) < float.Epsilon)
      {
        h = (gd - bd) / delta;
      }
      else if (System.Math.Abs(gd - max) < float.Epsilon)
      {
        h = 2f + (bd - rd) / delta;
      }
      else if (System.Math.Abs(bd - max) < float.Epsilon)
      {
        h = 4f + (rd - gd) / delta;
      }
      else
      {
        h = 0;
      }

      // Scale to unit cylinder
      h *= 60f;

      // A red-max color with blue above green gives a negative sector, e.g. (255, 0, 255): h = -1,
      // times 60 = -60, wrapped to 300.
      if (h < 0)
      {
        h = h + 360;
      }

      return h;
    }

    /// <summary>
    /// HSL saturation in [0, 1]. Example: (255, 128, 128) gives max 1 and min about 0.502, so
    /// lightness is above 0.5 and s = 0.498 / (2 - 1.502) = 1.
    /// </summary>
    public virtual float GetSaturation()
    {
      int r = this.GetRgb32(RgbaChannel.Red);
      int gDiv = this.GetRgb32(RgbaChannel.Green);
      int bDiv = this.GetRgb32(RgbaChannel.Blue);
      float rf = (float)r / 255f;
      float gf = (float)gDiv / 255f;
      float bf = (float)bDiv / 255f;
      float max = rf;
      float min = rf;
      float s;

      if (gf > max)
      {
        max = gf;
      }

      if (bf > max)
      {
        max = bf;
      }

      if (gf < min)
      {
        min = gf;
      }

      if (bf < min)
      {
        min = bf;
      }

      // Calculate saturation.
      if (System.Math.Abs(max - min) > float.Epsilon)
      {
        // The divisor switches at lightness 0.5 so the result stays within [0, 1] on both halves.
        s = ((max + min) / 2 <= 0.5) ? (max - min) / (max + min) : (max - min) / (2 - max - min);
      }
      else
      {
        s = 0; // achromatic
      }

      return s;
    }

    /// <summary>
    /// Subclasses return one 8-bit channel derived from their own values; every RGB-based method in
    /// this class depends only on it.
    /// </summary>
    public abstract byte GetRgb32(RgbaChannel channel);

    public void Invert()
    {
      ColorChannelDefinition[] channels = this._definition.Channels;

      for (int i = 0; i < channels.Length; ++i)
      {
        ColorChannelDefinition channel = channels[i];
        // Mirrors each channel against its Maximum, e.g. 90 on a channel with maximum 360 becomes
        // 270; each write raises its own events and is range checked.
        this.UpdateChannel(i, channel.Maximum - this._values[i]);
      }
    }

    /// <summary>
    /// Casting the packed long to int wraps it, so an alpha of 255 yields a negative int in the
    /// same layout as Color.ToArgb.
    /// </summary>
    public int ToArgb() => (int)ColorEntry.MakeArgb(this.GetRgb32(RgbaChannel.Alpha),
                                                    this.GetRgb32(RgbaChannel.Red),
                                                    this.GetRgb32(RgbaChannel.Green),
                                                    this.GetRgb32(RgbaChannel.Blue));

    public Color ToColor() => Color.FromArgb(this.ToArgb());

    public Rgb8Color ToRgb8Color() => new Rgb8Color(this.Name,
                                                    this.GetRgb32(RgbaChannel.Red),
                                                    this.GetRgb32(RgbaChannel.Green),
                                                    this.GetRgb32(RgbaChannel.Blue));

    public Rgba8Color ToRgba8Color() => new Rgba8Color(this.Name,
                                                       this.GetRgb32(RgbaChannel.Red),
                                                       this.GetRgb32(RgbaChannel.Green),
                                                       this.GetRgb32(RgbaChannel.Blue),
                                                       this.GetRgb32(RgbaChannel.Alpha));

    /// <summary>
    /// Produces "TypeName [Name H=…, S=…]", or "TypeName [Empty]" without name or channels when
    /// IsEmpty is set.
    /// </summary>
    public override string ToString()
    {
      StringBuilder builder = new StringBuilder(32);

      builder.Append(this.GetType().Name);
      builder.Append(" [");

      if (this._isEmpty)
      {
        builder.Append(@"Empty");
      }
      else
      {
        if (!string.IsNullOrEmpty(this._name))
        {
          builder.Append(this._name);
          builder.Append(' ');
        }

        ColorDefinition definition = this.Definition;

        for (int i = 0; i < definition.ChannelCount; i++)
        {
          if (i > 0)
          {
            builder.Append(@", ");
          }

          builder.Append(definition.Channels[i].Name);
          builder.Append(@"=");
          builder.Append(this[i]);
        }
      }

      builder.Append(@"]");

      return builder.ToString();
    }

    /// <summary>
    /// The bytes are promoted to int before shifting; alpha &lt;&lt; 24 can set the sign bit, so
    /// the value is reinterpreted as uint and masked to 32 bits.
    /// </summary>
    private static long MakeArgb(byte alpha, byte red, byte green, byte blue) =>
        (unchecked((uint)(((red << ColorEntry._argbRedShift) | (green << ColorEntry._argbGreenShift) | blue | (alpha << ColorEntry._argbAlphaShift)))) & 0xFFFFFFFFL);

    /// <summary>
    /// Batch write for three-channel types: no range check and no PropertyChanging, then a single
    /// all-properties PropertyChanged if any value moved by more than float.Epsilon.
    /// </summary>
    internal void UpdateChannels(float channel0, float channel1, float channel2)
    {
      bool modified = false;

      if (System.Math.Abs(this._values[0] - channel0) > float.Epsilon)
      {
        this._values[0] = channel0;
        modified = true;
      }

      if (System.Math.Abs(this._values[1] - channel1) > float.Epsilon)
      {
        this._values[1] = channel1;
        modified = true;
      }

      if (System.Math.Abs(this._values[2] - channel2) > float.Epsilon)
      {
        this._values[2] = channel2;
        modified = true;
      }

      if (modified)
      {
        this.OnPropertyChanged(ColorEntry._allPropertiesChangedEventArgs);
      }
    }

    /// <summary>
    /// Four-channel form of the batch write, with the same rules; the definition must have at least
    /// four channels.
    /// </summary>
    internal void UpdateChannels(float channel0, float channel1, float channel2, float channel3)
    {
      bool modified = false;

      if (System.Math.Abs(this._values[0] - channel0) > float.Epsilon)
      {
        this._values[0] = channel0;
        modified = true;
      }

      if (System.Math.Abs(this._values[1] - channel1) > float.Epsilon)
      {
        this._values[1] = channel1;
        modified = true;
      }

      if (System.Math.Abs(this._values[2] - channel2) > float.Epsilon)
      {
        this._values[2] = channel2;
        modified = true;
      }

      if (System.Math.Abs(this._values[3] - channel3) > float.Epsilon)
      {
        this._values[3] = channel3;
        modified = true;
      }

      if (modified)
      {
        this.OnPropertyChanged(ColorEntry._allPropertiesChangedEventArgs);
      }
    }

    protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) => (this._events?[_eventPropertyChanged] as PropertyChangedEventHandler)?.Invoke(this, e);

    protected virtual void OnPropertyChanging(PropertyChangingEventArgs e) => (this._events?[_eventPropertyChanging] as PropertyChangingEventHandler)?.Invoke(this, e);

    /// <summary>
    /// Raises PropertyChanging before the assignment and PropertyChanged after it, only when the
    /// default comparer sees a difference; returns whether it assigned.
    /// </summary>
    protected bool UpdateAssignment<T>(ref T value, T newValue, string propertyName)
    {
      bool result;

      if (!EqualityComparer<T>.Default.Equals(value, newValue))
      {
        this.OnPropertyChanging(new PropertyChangingEventArgs(propertyName));

        value = newValue;

        this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));

        result = true;
      }
      else
      {
        result = false;
      }

      return result;
    }

    /// <summary>
    /// Throws for an index outside the definition or a value outside the channel's inclusive
    /// [Minimum, Maximum]; the events carry the channel's Name from the definition as the property
    /// name.
    /// </summary>
    protected void UpdateChannel(int index, float newValue)
    {
      if (index < 0 || index >= this.Definition.ChannelCount)
      {
        throw new ArgumentOutOfRangeException("channelDefinition", index, "Channel index out of range.");
      }

      ColorChannelDefinition definition = this.Definition.Channels[index];

      if (newValue < definition.Minimum || newValue > definition.Maximum)
      {
        throw new ArgumentOutOfRangeException(nameof(newValue), index, "New value is out of range.");
      }

      // Differences of float.Epsilon or less are dropped with no events.
      if (System.Math.Abs(this._values[index] - newValue) > float.Epsilon)
      {
        string propertyName = definition.Name;

        this.OnPropertyChanging(new PropertyChangingEventArgs(propertyName));

        this._values[index] = newValue;

        this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
      }
    }

    #endregion

    /// <summary>
    /// Requires the same runtime type, so two subclasses with matching channel values are never
    /// equal; a null name compares equal to an empty one.
    /// </summary>
    public bool Equals(ColorEntry other)
    {
      // A null other makes result false here, so the later reads of other are never reached.
      bool result = object.ReferenceEquals(this, other) || (other != null && other.GetType() == this.GetType());

      if (result)
      {
        result = string.Equals(this.Name ?? string.Empty, other.Name ?? string.Empty, StringComparison.Ordinal);
      }

      if (result)
      {
        for (int i = 0; i < this.Definition.ChannelCount; i++)
        {
          if (System.Math.Abs(this._values[i] - other._values[i]) > float.Epsilon)
          {
            result = false;
            break;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Two nulls compare equal; a null on only one side gives false.
    /// </summary>
    public static bool operator ==(ColorEntry left, ColorEntry right) => (object.ReferenceEquals(left, right)) || (!object.ReferenceEquals(left, null) && left.Equals(right));

    /// <summary>
    /// Goes through ToArgb, so alpha comes from GetRgb32(RgbaChannel.Alpha).
    /// </summary>
    public static explicit operator Color(ColorEntry color) => color.ToColor();

    public static bool operator !=(ColorEntry left, ColorEntry right) => !(left == right);
  }
}
