/*
 * Describes a color model as a name, a ColorSpace and an ordered, non-empty set of channel
 * definitions, which the color entry types share as one static instance each. The constructor
 * validates its input and keeps its own copy of the channel array. Equality and hashing both cover
 * the name, every channel in order, and the color space, so equal definitions produce equal hash
 * codes.
 */
using System;
using System.Collections.Generic;

namespace Cyotek.Drawing
{
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1036:OverrideMethodsOnComparableTypes")]
  public class ColorDefinition : IEquatable<ColorDefinition>
  {
    #region Fields

    private readonly ColorChannelDefinition[] _channels;

    private readonly ColorSpace _colorSpace;

    private readonly string _name;

    #endregion

    #region Constructors

    /// <summary>
    /// Requires a non-empty name and at least one channel. An empty name is rejected with
    /// ArgumentNullException as well, not only a null one.
    /// </summary>
    public ColorDefinition(string name, ColorSpace colorSpace, ColorChannelDefinition[] channels)
    {
      if (string.IsNullOrEmpty(name))
      {
        throw new ArgumentNullException("name");
      }

      if (channels == null)
      {
        throw new ArgumentNullException("channels");
      }

      int count;


      count = channels.Length;

      if (count == 0)
      {
        throw new ArgumentException(@"At least one channel must be specified.", "channels");
      }


      // The array is copied here, so a caller who later changes its own array does not change this
      // definition.
      ColorChannelDefinition[] copy;

      copy = new ColorChannelDefinition[count];

      channels.CopyTo(copy, 0);

      _name = name;
      _channels = copy;
      _colorSpace = colorSpace;
    }

    protected ColorDefinition()
    { }

    #endregion

    #region Properties

    public int ChannelCount => _channels.Length;

    public ColorChannelDefinition[] Channels => _channels;

    public ColorSpace ColorSpace => _colorSpace;

    public string Name => _name;

    #endregion

    #region Methods

    /// <summary>
    /// Two objects are equal only when their runtime types are identical, so an instance of a
    /// derived type never equals a plain ColorDefinition.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2231:OverloadOperatorEqualsOnOverridingValueTypeEquals")]
    public override bool Equals(object obj)
    {
      bool result;

      result = obj != null && GetType() == obj.GetType() && Equals((ColorDefinition)obj);

      return result;
    }

    /// <summary>
    /// Starts at 17, then for the name, each channel in array order, and the color space,
    /// multiplies the running value by 486187739 and adds that part's hash. Overflow wraps in the
    /// default unchecked context. Channel order matters, so reordering channels changes the hash,
    /// just as it breaks equality.
    /// </summary>
    public override int GetHashCode()
    {
      int hash;

      hash = 17;

      if (_name != null)
      {
        hash = hash * 486187739 + _name.GetHashCode();
      }

      foreach (ColorChannelDefinition channel in _channels)
      {
        hash = hash * 486187739 + channel.GetHashCode();
      }

      hash = hash * 486187739 + _colorSpace.GetHashCode();

      return hash;
    }

    /// <summary>
    /// Compares the cheap parts first (the name by ordinal string comparison, the channel count and
    /// the color space), then walks both channel arrays index by index and stops at the first pair
    /// that differs.
    /// </summary>
    public bool Equals(ColorDefinition other)
    {
      bool result;
      int count;


      count = _channels.Length;

      result = other != null && string.Equals(_name, other.Name) && count == other.ChannelCount && _colorSpace == other.ColorSpace;

      if (result)
      {
        ColorChannelDefinition[] channels;
        ColorChannelDefinition[] otherChannels;


        channels = _channels;
        otherChannels = other.Channels;

        for (int i = 0; i < count; i++)
        {
          if (!channels[i].Equals(otherChannels[i]))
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
