using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Defines a color value that is composed of multiple channels.
  /// </summary>
  /// <remarks>
  /// <para>This class serves as a foundation for working with color values where each channel is specified using a floating point value. The value for each channel is constrained to the range defined in the associated <strong><see cref="ColorDefinition"/></strong>.</para>
  /// <para>This class is abstract, and not designed to be directly used. Specific implementations, such as <strong><see cref="Rgb8Color"/></strong>, should be used instead.</para>
  /// </remarks>
  public abstract class ColorEntry : INotifyPropertyChanged, INotifyPropertyChanging, IEquatable<ColorEntry>
  {
    #region Constants

    private const int _argbAlphaShift = 24;

    private const int _argbBlueShift = 0;

    private const int _argbGreenShift = 8;

    private const int _argbRedShift = 16;

    private static readonly object _eventPropertyChanged = new object();

    private static readonly object _eventPropertyChanging = new object();

    #endregion

    #region Fields

    private readonly ColorDefinition _definition;

    private readonly float[] _values;

    private EventHandlerList _events;

    private bool _isEmpty;

    private string _name;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorEntry"/> class.
    /// </summary>
    /// <param name="definition">The color definition.</param>
    protected ColorEntry(ColorDefinition definition)
    {
      _definition = definition;
      // Every channel starts at 0, whatever its defined minimum.
      _values = new float[_definition.ChannelCount];
    }

    #endregion

    #region Events

    /// <summary>
    /// Occurs after a property has been changed.
    /// </summary>
    [Category("Property Changed")]
    public event PropertyChangedEventHandler PropertyChanged
    {
      // Handlers live in a list created on first subscription. The static objects are lookup keys
      // shared by every instance.
      add => Events.AddHandler(_eventPropertyChanged, value);
      // Removal reads the field directly, so unsubscribing never creates the list.
      remove => _events?.RemoveHandler(_eventPropertyChanged, value);
    }

    /// <summary>
    /// Occurs before a property value is changed.
    /// </summary>
    [Category("Property Changed")]
    public event PropertyChangingEventHandler PropertyChanging
    {
      add => Events.AddHandler(_eventPropertyChanging, value);
      remove => _events?.RemoveHandler(_eventPropertyChanging, value);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets the definition for this instance.
    /// </summary>
    [Browsable(false)]
    public ColorDefinition Definition => _definition;

    /// <summary>
    /// Gets a value indicating whether a color is empty.
    /// </summary>
    [Browsable(false)]
    public bool IsEmpty
    {
      get => _isEmpty;
      // IsEmpty takes no part in Equals or GetHashCode; it only changes what ToString prints.
      internal set => _isEmpty = value;
    }

    /// <summary>
    ///   <para>Gets or sets the name of the color.</para>
    /// </summary>
    [Category("Data")]
    [DefaultValue(null)]
    public string Name
    {
      get => _name;
      set => this.UpdateAssignment(ref _name, value, nameof(this.Name));
    }

    /// <summary>
    /// Gets the list of event handlers.
    /// </summary>
    protected EventHandlerList Events => _events ?? (_events = new EventHandlerList());

    /// <summary>
    /// Gets or sets the value of the specified channel.
    /// </summary>
    /// <param name="channel">The color channel.</param>
    public float this[int channel]
    {
      // Reading an index outside the channel count throws from the array, while writing throws
      // ArgumentOutOfRangeException from UpdateChannel.
      get => _values[channel];
      set => this.UpdateChannel(channel, value);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Defines an explicit conversion of a <see cref="T:Cyotek.Drawing.ColorEntry"/> to a <see cref="T:System.Drawing.Color"/>.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    /// <returns>An instance of <see cref="Color"/> that contains the converted value of color.</returns>
    public static explicit operator Color(ColorEntry color) => color.ToColor();

    /// <summary>
    /// Checks two instances of <see cref="ColorEntry"/> for inequality.
    /// </summary>
    /// <param name="left">The first color.</param>
    /// <param name="right">The second color.</param>
    /// <returns>
    /// true if <paramref name="left"/> does not have the same RGB values as <paramref name="right"/>; otherwise, false.
    /// </returns>
    public static bool operator !=(ColorEntry left, ColorEntry right) => !(left == right);

    /// <summary>
    /// Checks two instances of <see cref="ColorEntry"/> for equality.
    /// </summary>
    /// <param name="left">The first <see cref="System.Drawing.Color"/> to check.</param>
    /// <param name="right">The second <see cref="System.Drawing.Color"/> to check.</param>
    /// <returns>
    /// true if <paramref name="left"/> has the same RGB values as <paramref name="right"/>; otherwise, false.
    /// </returns>
    public static bool operator ==(ColorEntry left, ColorEntry right)
    {
      // Two nulls compare equal through ReferenceEquals, and a null left with a non-null right
      // gives false without calling Equals.
      return ReferenceEquals(left, right) || (!ReferenceEquals(left, null) && left.Equals(right));
    }

    /// <summary>
    /// Copies the RGB values from a <see cref="Rgb8Color"/> to this instance.
    /// </summary>
    /// <param name="color">The <see cref="Rgb8Color"/> to copy.</param>
    public void CopyFromRgb8(Rgb8Color color) => this.CopyFromRgb8(color.R, color.G, color.B);

    /// <summary>
    /// Copies the RGB values from a <see cref="Color"/> to this instance.
    /// </summary>
    /// <param name="color">The <see cref="Color"/> to copy.</param>
    public void CopyFromRgb8(Color color) => this.CopyFromRgb8(color.R, color.G, color.B);

    /// <summary>
    /// Copies the RGBA values from an unsigned 8-bit RBGA color value to this instance.
    /// </summary>
    /// <param name="r">The R value.</param>
    /// <param name="g">The G value.</param>
    /// <param name="b">The B value.</param>
    /// <param name="a">
    /// The alpha value. Not all implementations support an alpha channel, in which case this argument is ignored.
    /// </param>
    public virtual void CopyFromRgba8(int r, int g, int b, int a) => this.CopyFromRgb8(r, g, b);

    /// <summary>
    /// Copies the RGBA values from a <see cref="Rgba8Color"/> to this instance.
    /// </summary>
    /// <param name="color">The <see cref="Rgba8Color"/> to copy.</param>
    public void CopyFromRgba8(Rgba8Color color) => this.CopyFromRgba8(color.R, color.G, color.B, color.A);

    /// <summary>
    /// Copies the RGBA values from a <see cref="Color"/> to this instance.
    /// </summary>
    /// <param name="color">The <see cref="Color"/> to copy.</param>
    public void CopyFromRgba8(Color color) => this.CopyFromRgba8(color.R, color.G, color.B, color.A);

    /// <summary>
    /// Determines whether the specified <see cref="T:System.Object"/> is equal to this instance.
    /// </summary>
    /// <param name="obj">The <see cref="T:System.Object"/> to compare with this instance.</param>
    /// <returns>
    /// <c>true</c> if the specified <see cref="T:System.Object"/> is equal to this instance; otherwise, <c>false</c>.
    /// </returns>
    public override bool Equals(object obj)
    {
      return ReferenceEquals(this, obj) || (obj is ColorEntry e && this.Equals(e));
    }

    /// <summary>
    /// Indicates whether the current instance is equal to another instance.
    /// </summary>
    /// <param name="other">An instance to compare with this instance.</param>
    /// <returns>
    /// <c>true</c> if the current instance is equal to the other parameter; otherwise, <c>false</c>.
    /// </returns>
    public bool Equals(ColorEntry other)
    {
      bool result;

      // The type must match exactly, so two different ColorEntry subclasses holding the same
      // channels are never equal. other != null goes through the overloaded operator, which ends
      // in a call to Equals(null) that returns false.
      result = ReferenceEquals(this, other) || (other != null && other.GetType() == this.GetType());

      if (result)
      {
        // Name takes part in equality, so identical channels with different names are unequal.
        result = string.Equals(this.Name, other.Name);
      }

      if (result)
      {
        int channels;

        channels = this.Definition.ChannelCount;
        for (int i = 0; i < channels; i++)
        {
          // Only a difference larger than the smallest positive float counts. In effect this is an
          // exact comparison, and values that differ by any rounding are unequal.
          if (Math.Abs(this._values[i] - other._values[i]) > float.Epsilon)
          {
            result = false;
            break;
          }
        }
      }

      return result;
    }

    /// <summary>
    /// Returns the brightness.
    /// </summary>
    /// <returns>The brightness of this instance. The brightness ranges from 0.0 through 1.0, where 0.0 represents black and 1.0 represents white.</returns>
    public virtual float GetBrightness()
    {
      byte rn;
      byte gn;
      byte bn;
      float r;
      float g;
      float b;
      float max;
      float min;

      rn = this.GetRgb32(RgbaChannel.Red);
      gn = this.GetRgb32(RgbaChannel.Green);
      bn = this.GetRgb32(RgbaChannel.Blue);

      r = rn / (float)byte.MaxValue;
      g = gn / (float)byte.MaxValue;
      b = bn / (float)byte.MaxValue;

      max = r;
      min = r;

      if (g > max)
      {
        max = g;
      }

      if (b > max)
      {
        max = b;
      }

      if (g < min)
      {
        min = g;
      }

      if (b < min)
      {
        min = b;
      }

      // This is HSL lightness, taken from the channels as quantised to 8 bits rather than the raw
      // floats. Example: (255, 0, 0) gives (1 + 0) / 2 = 0.5.
      return (max + min) / 2.0f;
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table.</returns>
    public override int GetHashCode()
    {
      // These are the FNV-1 offset basis and prime. 2166136261 exceeds int.MaxValue, so the
      // unchecked cast keeps the bits as -2128831035. The multiplication below relies on wrapping
      // arithmetic rather than an overflow check.
      const int seed = unchecked((int)2166136261);
      const int prime = 16777619;

      int result;

      result = seed;

      int channels;

      channels = this.Definition.ChannelCount;
      // Only channel values feed the hash, not Name or IsEmpty. Instances that differ only by name
      // share a hash code, and Equals still tells them apart.
      for (var i = 0; i < channels; i++)
      {
        result = (result * prime) ^ this._values[i].GetHashCode();
      }

      return result;
    }

    /// <summary>
    /// Returns the hue.
    /// </summary>
    /// <returns>The hue of this instance. Hue ranges from 0 to 360.</returns>
    public virtual float GetHue()
    {
      int rn;
      int gn;
      int bn;
      float r;
      float g;
      float b;
      float max;
      float min;
      float result;

      // reference: http://en.wikipedia.org/wiki/HSL_and_HSV#Conversion_from_RGB_to_HSL_or_HSV

      rn = this.GetRgb32(RgbaChannel.Red);
      gn = this.GetRgb32(RgbaChannel.Green);
      bn = this.GetRgb32(RgbaChannel.Blue);

      // Equal channels mean max equals min. Returning here keeps delta below from being zero, and
      // a grey is reported with hue 0.
      if (rn == gn && gn == bn)
      {
        // special case: grayscale
        return 0;
      }

      r = rn / (float)byte.MaxValue;
      g = gn / (float)byte.MaxValue;
      b = bn / (float)byte.MaxValue;

      max = r;
      min = r;

      if (g > max)
      {
        max = g;
      }

      if (b > max)
      {
        max = b;
      }

      if (g < min)
      {
        min = g;
      }

      if (b < min)
      {
        min = b;
      }

      var delta = max - min;

      // max is copied from one of r, g, b, so the exact comparison matches that channel. Example:
      // pure blue (0, 0, 255) gives 4 + 0 = 4, times 60 = 240.
      if (Math.Abs(r - max) < float.Epsilon)
      {
        result = (g - b) / delta;
      }
      else if (Math.Abs(g - max) < float.Epsilon)
      {
        result = 2 + ((b - r) / delta);
      }
      else if (Math.Abs(b - max) < float.Epsilon)
      {
        result = 4 + ((r - g) / delta);
      }
      else
      {
        result = 0;
      }

      result *= 60;

      // The red branch can be negative. Example: (255, 0, 128) gives (0 - 0.502) / 1 ≈ -0.502,
      // times 60 ≈ -30.1, moved up to ≈ 329.9.
      if (result < 0)
      {
        result += 360;
      }

      return result;
    }

    /// <summary>
    /// Returns the saturation.
    /// </summary>
    /// <returns>The saturation of this instance. Saturation ranges from 0.0 through 1.0, where 0.0 is grayscale and 1.0 is the most saturated.</returns>
    public virtual float GetSaturation()
    {
      int rn, gn, bn;
      float r, g, b;
      float max, min;
      float result;

      rn = this.GetRgb32(RgbaChannel.Red);
      gn = this.GetRgb32(RgbaChannel.Green);
      bn = this.GetRgb32(RgbaChannel.Blue);

      r = rn / (float)byte.MaxValue;
      g = gn / (float)byte.MaxValue;
      b = bn / (float)byte.MaxValue;

      max = r;
      min = r;

      if (g > max)
      {
        max = g;
      }

      if (b > max)
      {
        max = b;
      }

      if (g < min)
      {
        min = g;
      }

      if (b < min)
      {
        min = b;
      }

      // This is HSL saturation, split on lightness. Neither denominator can be zero here: a
      // nonzero spread means max is above 0, and with lightness over 0.5, min is below 1. Example:
      // (255, 0, 0) has lightness 0.5 and saturation 1 / 1 = 1.
      if (Math.Abs(max - min) > float.Epsilon)
      {
        if ((max + min) / 2.0f <= 0.5)
        {
          result = ((max - min) / (max + min));
        }
        else
        {
          result = ((max - min) / (2.0f - max - min));
        }
      }
      else
      {
        result = (0.0f);
      }

      return result;
    }

    /// <summary>
    /// Inverts this instance.
    /// </summary>
    public void Invert()
    {
      ColorChannelDefinition[] channels;

      channels = this._definition.Channels;

      for (var i = 0; i < channels.Length; i++)
      {
        ColorChannelDefinition channel;

        channel = channels[i];
        // Each channel goes through UpdateChannel, so it is range checked and raises its own pair
        // of events. The mirror is Maximum minus value, e.g. 55 against a maximum of 255 becomes
        // 200. If UpdateChannel throws for one channel, the channels before it stay inverted.
        this.UpdateChannel(i, channel.Maximum - this._values[i]);
      }
    }

    /// <inheritdoc />
    /// <summary>
    /// Creates a copy of this instance.
    /// </summary>
    /// <returns>A clone of this instance.</returns>
    public abstract ColorEntry Clone();

    /// <summary>
    /// Assigns the RGB values from eight-bit color channel values.
    /// </summary>
    /// <param name="r">The r-value.</param>
    /// <param name="g">The g-value.</param>
    /// <param name="b">The b-value.</param>
    public abstract void CopyFromRgb8(int r, int g, int b);

    /// <summary>
    /// Returns the color value of a channel, rescaled to the 32-bit range.
    /// </summary>
    /// <param name="channel">The channel to return the value for.</param>
    /// <returns>The value of the chanel, scaled to an unsigned 32-bit color value.</returns>
    public abstract byte GetRgb32(RgbaChannel channel);

    /// <summary>
    /// Returns the color as a 32-bit ARGB value.
    /// </summary>
    /// <returns>The value as a 32-bit ARGB integer value.</returns>
    public int ToArgb() => (int)MakeArgb(this.GetRgb32(RgbaChannel.Alpha), this.GetRgb32(RgbaChannel.Red), this.GetRgb32(RgbaChannel.Green), this.GetRgb32(RgbaChannel.Blue));

    /// <summary>
    /// Converts this value into a <see cref="Color"/>
    /// </summary>
    /// <returns>An instance of <see cref="Color"/> that contains this value.</returns>
    public Color ToColor() => Color.FromArgb(this.ToArgb());

    /// <summary>
    /// Returns a copy of this instance as an <see cref="Rgb8Color"/> value.
    /// </summary>
    /// <returns>A new instance of <see cref="Rgb8Color"/> that exactly matches this instance.</returns>
    public Rgb8Color ToRgb8Color() => new Rgb8Color(this.Name, this.GetRgb32(RgbaChannel.Red), this.GetRgb32(RgbaChannel.Green), this.GetRgb32(RgbaChannel.Blue));

    /// <summary>
    /// Returns a copy of this instance as an <see cref="Rgba8Color"/> value.
    /// </summary>
    /// <returns>A new instance of <see cref="Rgba8Color"/> that exactly matches this instance.</returns>
    public Rgba8Color ToRgba8Color() => new Rgba8Color(this.Name, this.GetRgb32(RgbaChannel.Red), this.GetRgb32(RgbaChannel.Green), this.GetRgb32(RgbaChannel.Blue), this.GetRgb32(RgbaChannel.Alpha));

    /// <summary>
    /// Returns a <see cref="T:System.String"/> that represents this instance.
    /// </summary>
    /// <returns>A <see cref="T:System.String"/> that represents this instance.</returns>
    public override string ToString()
    {
      StringBuilder result;

      result = new StringBuilder(32);

      result.Append(this.GetType().Name);
      result.Append(" [");

      // An empty entry prints only "Empty", without name or channel values. Otherwise the shape is
      // "TypeName [Name Ch0=v0, Ch1=v1]".
      if (this._isEmpty)
      {
        result.Append("Empty");
      }
      else
      {
        if (!string.IsNullOrEmpty(this._name))
        {
          result.Append(this._name);
          result.Append(' ');
        }

        ColorDefinition definition;

        definition = this.Definition;
        for (var i = 0; i < definition.ChannelCount; i++)
        {
          if (i > 0)
          {
            result.Append(", ");
          }

          result.Append(definition.Channels[i].Name);
          result.Append('=');
          result.Append(this[i]);
        }
      }

      result.Append("]");

      return result.ToString();
    }

    /// <summary>
    /// Raises the <see cref="E:PropertyChanged" /> event.
    /// </summary>
    /// <param name="e">The <see cref="PropertyChangedEventArgs"/> instance containing the event data.</param>
    protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      ((PropertyChangedEventHandler)Events[_eventPropertyChanged])?.Invoke(this, e);
    }

    /// <summary>
    /// Raises the <see cref="E:PropertyChanging" /> event.
    /// </summary>
    /// <param name="e">The <see cref="PropertyChangingEventArgs"/> instance containing the event data.</param>
    protected virtual void OnPropertyChanging(PropertyChangingEventArgs e)
    {
      ((PropertyChangingEventHandler)Events[_eventPropertyChanging])?.Invoke(this, e);
    }

    /// <summary>
    /// Updates a value.
    /// </summary>
    /// <typeparam name="T">The type of the value.</typeparam>
    /// <param name="value">The existing value to update.</param>
    /// <param name="newValue">The new value.</param>
    /// <param name="propertyName">Name of the property.</param>
    /// <returns><c>true</c> if the value was changed; otherwise, <c>false</c>.</returns>
    protected bool UpdateAssignment<T>(ref T value, T newValue, string propertyName)
    {
      bool result;

      // EqualityComparer<T>.Default compares strings by value, so assigning an equal name raises
      // no events and returns false.
      if (!EqualityComparer<T>.Default.Equals(value, newValue))
      {
        // Listeners see PropertyChanging before the field is written and PropertyChanged after it.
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
    /// Updates the value of the specified channel.
    /// </summary>
    /// <param name="index">The number of the channel to update.</param>
    /// <param name="newValue">The new value.</param>
    protected void UpdateChannel(int index, float newValue)
    {
      // The index is validated first, so callers get ArgumentOutOfRangeException rather than the
      // array's IndexOutOfRangeException.
      if (index < 0 || index >= this.Definition.ChannelCount)
      {
        throw new ArgumentOutOfRangeException(nameof(index), index, "Channel index out of range.");
      }

      ColorChannelDefinition channelDefinition;

      channelDefinition = this.Definition.Channels[index];

      // Bounds are inclusive. The check runs before any event, so a rejected value leaves the
      // channel unchanged and listeners unnotified.
      if (newValue < channelDefinition.Minimum || newValue > channelDefinition.Maximum)
      {
        throw new ArgumentOutOfRangeException(nameof(newValue), index, "New value is out of range.");
      }

      if (Math.Abs(this._values[index] - newValue) > float.Epsilon)
      {
        string propertyName;

        propertyName = channelDefinition.Name;

        // PropertyChanging is raised while the old value is still in place, and PropertyChanged
        // after the store. Both use the channel's name as the property name.
        this.OnPropertyChanging(new PropertyChangingEventArgs(propertyName));

        this._values[index] = newValue;

        this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
      }
    }

    /// <summary>
    /// Updates the channels of this instance.
    /// </summary>
    /// <param name="channel0">The new value for the first channel.</param>
    /// <param name="channel1">The new value for the second channel.</param>
    /// <param name="channel2">The new value for the third channel.</param>
    internal void UpdateChannels(float channel0, float channel1, float channel2)
    {
      bool changed;

      changed = false;

      if (this._values[0] != channel0)
      {
        this._values[0] = channel0;
        changed = true;
      }

      if (this._values[1] != channel1)
      {
        this._values[1] = channel1;
        changed = true;
      }

      if (this._values[2] != channel2)
      {
        this._values[2] = channel2;
        changed = true;
      }

      if (changed)
      {
        // A null property name tells listeners that any property may have changed, so one event
        // covers every channel. These writes bypass UpdateChannel, and no PropertyChanging is
        // raised.
        this.OnPropertyChanged(new PropertyChangedEventArgs(null));
      }
    }

    /// <summary>
    /// Updates the channels of this instance.
    /// </summary>
    /// <param name="channel0">The new value for the first channel.</param>
    /// <param name="channel1">The new value for the second channel.</param>
    /// <param name="channel2">The new value for the third channel.</param>
    /// <param name="channel3">The new value for the fourth channel.</param>
    internal void UpdateChannels(float channel0, float channel1, float channel2, float channel3)
    {
      bool changed;

      changed = false;

      if (this._values[0] != channel0)
      {
        this._values[0] = channel0;
        changed = true;
      }

      if (this._values[1] != channel1)
      {
        this._values[1] = channel1;
        changed = true;
      }

      if (this._values[2] != channel2)
      {
        this._values[2] = channel2;
        changed = true;
      }

      if (this._values[3] != channel3)
      {
        this._values[3] = channel3;
        changed = true;
      }

      if (changed)
      {
        // As in the three-channel overload, one PropertyChanged with a null name covers all four
        // channels.
        this.OnPropertyChanged(new PropertyChangedEventArgs(null));
      }
    }

    /// <summary>
    /// Packs as 0xAARRGGBB, the layout Color.FromArgb(int) reads. An alpha of 255 shifted by 24
    /// sets the sign bit of the int, so the result goes through uint and is widened to long. ToArgb
    /// then casts it back, giving -65536 for opaque red (255, 255, 0, 0).
    /// </summary>
    private static long MakeArgb(byte alpha, byte red, byte green, byte blue) => (uint)((red << _argbRedShift) | (green << _argbGreenShift) | blue | (alpha << _argbAlphaShift)) & 0xFFFFFFFF;

    #endregion
  }
}
