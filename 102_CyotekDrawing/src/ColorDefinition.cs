using System;
using JetBrains.Annotations;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Defines a color.
  /// </summary>
  /// <seealso cref="IEquatable{ColorDefinition}"/>
  public class ColorDefinition : IEquatable<ColorDefinition>
  {
    #region Fields

    private readonly ColorChannelDefinition[] _channels;

    private readonly ColorSpace _colorSpace;

    private readonly string _name;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ColorDefinition"/> class.
    /// </summary>
    /// <param name="name">The name.</param>
    /// <param name="colorSpace">The color space.</param>
    /// <param name="channels">The channels.</param>
    /// <exception cref="ArgumentNullException"><paramref name="name" /> is <c>null</c>.</exception>
    /// <exception cref="ArgumentNullException"><paramref name="channels" /> is <c>null</c>.</exception>
    public ColorDefinition([NotNull] string name, ColorSpace colorSpace, [NotNull] ColorChannelDefinition[] channels)
    {
      // An empty name is rejected too, but reported as ArgumentNullException.
      if (string.IsNullOrEmpty(name))
      {
        throw new ArgumentNullException(nameof(name));
      }

      if (channels == null)
      {
        throw new ArgumentNullException(nameof(channels));
      }

      int channelCount;

      channelCount = channels.Length;

      if (channelCount == 0)
      {
        throw new ArgumentException(@"At least one channel must be specified.", nameof(channels));
      }

      ColorChannelDefinition[] temp;

      // The array is copied so later changes to the caller's array do not alter the definition.
      temp = new ColorChannelDefinition[channelCount];

      channels.CopyTo(temp, 0);

      _name = name;
      _channels = temp;
      _colorSpace = colorSpace;
    }
    #endregion

    #region Properties

    /// <summary>
    /// Gets the channel count.
    /// </summary>
    /// <value>The channel count.</value>
    public int ChannelCount
    {
      get
      {
        return _channels.Length;
      }
    }

    /// <summary>
    /// Gets the channels.
    /// </summary>
    /// <value>The channels.</value>
    [NotNull]
    public ColorChannelDefinition[] Channels
    {
      get
      {
        // Returns the internal array itself, so a caller writing to it changes this definition and
        // its hash code.
        return _channels;
      }
    }

    /// <summary>
    /// Gets the color space.
    /// </summary>
    /// <value>The color space.</value>
    public ColorSpace ColorSpace
    {
      get
      {
        return _colorSpace;
      }
    }

    /// <summary>
    /// Gets the name.
    /// </summary>
    /// <value>The name.</value>
    [NotNull]
    public string Name
    {
      get
      {
        return _name;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Determines whether two definitions are equal
    /// </summary>
    /// <param name="obj">The object to compare.</param>
    /// <returns><c>true</c> if the definitions are equal; otherwise <c>false</c>.</returns>
    [Pure]
    public override bool Equals(object obj)
    {
      return obj != null && GetType() == obj.GetType() && Equals((ColorDefinition)obj);
    }

    /// <summary>
    /// Returns a hash code for this instance.
    /// </summary>
    /// <returns>
    /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
    /// </returns>
    [Pure]
    public override int GetHashCode()
    {
      // Overflow is expected while mixing the hash and must wrap rather than throw.
      unchecked
      {
        int result;

        result = 17;

        if (_name != null)
        {
          // Each field is folded in by multiplying the running hash by a large constant and adding
          // the field's hash, so channel order affects the result.
          result = result * 486187739 + _name.GetHashCode();
        }

        foreach (ColorChannelDefinition channel in _channels)
        {
          result = result * 486187739 + channel.GetHashCode();
        }

        result = result * 486187739 + _colorSpace.GetHashCode();

        return result;
      }
    }

    #endregion

    #region IEquatable

    /// <summary>
    /// Indicates whether the current object is equal to another object of the same type.
    /// </summary>
    /// <param name="other">An object to compare with this object.</param>
    /// <returns><c>true</c> if the current object is equal to the <paramref name="other" /> parameter; otherwise, <c>false</c>.</returns>
    public bool Equals(ColorDefinition other)
    {
      bool result;
      int length;

      length = _channels.Length;

      // can do quick equality checks
      result = other != null &&
               string.Equals(_name, other.Name) &&
               length == other.ChannelCount &&
               _colorSpace == other.ColorSpace;

      // second check, compare all the channel definitions
      if (result)
      {
        ColorChannelDefinition[] thisChannels;
        ColorChannelDefinition[] otherChannels;

        thisChannels = _channels;
        otherChannels = other.Channels;

        for (int i = 0; i < length; i++)
        {
          // Channels are compared by position, so the same channels in another order make the
          // definitions unequal.
          if (!thisChannels[i].Equals(otherChannels[i]))
          {
            result = false;
            break;
          }
        }
      }

      return result;
    }

    #endregion
  }
}
