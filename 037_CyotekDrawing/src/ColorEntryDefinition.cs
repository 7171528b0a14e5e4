/*
 * Describes a colour model as a non-empty name plus one or more channel definitions, compared by
 * value. The constructor keeps its own copy of the channel array. Equals and GetHashCode both
 * combine the name with each channel in order, so equal definitions hash alike.
 */
using System;
using System.Diagnostics;

namespace Cyotek.Drawing
{
  public class ColorEntryDefinition : IEquatable<ColorEntryDefinition>
  {
    #region Constructors

    public ColorEntryDefinition(string name, ColorEntryChannelDefinition[] channels)
    {
      // An empty name is rejected too, with ArgumentNullException as well.
      if (String.IsNullOrEmpty(name))
      {
        throw new ArgumentNullException(nameof(name));
      }

      if (channels == null)
      {
        throw new ArgumentNullException(nameof(channels));
      }

      int count;

      count = channels.Length;

      if (count == 0)
      {
        throw new ArgumentException("At least one channel must be specified.", nameof(channels));
      }

      ColorEntryChannelDefinition[] clone;

      // Copying the array means later writes to the caller's array leave this definition alone;
      // the channel objects themselves are still shared.
      clone = new ColorEntryChannelDefinition[count];

      channels.CopyTo(clone, 0);

      this.Name = name;
      this.ChannelCount = count;
      this.Channels = clone;
    }

    protected ColorEntryDefinition()
    {
    }

    #endregion

    public int ChannelCount { get; }

    public ColorEntryChannelDefinition[] Channels { get; }

    #region Properties

    public string Name { get; }

    #endregion

    #region Public Methods

    public override bool Equals(object obj)
    {
      // Requires the exact same runtime type, so a derived definition never equals a base one even
      // when their names and channels match.
      return obj != null
             && GetType() == obj.GetType()
             && this.Equals((ColorEntryDefinition)obj);
    }

    public override int GetHashCode()
    {
      int hash;

      unchecked
      {
        // Seed 17, then each part multiplies the running value by 486187739 and adds its own hash.
        // Overflow wraps inside unchecked, so channel order changes the result.
        hash = 17;

        if (this.Name != null)
        {
          hash = hash * 486187739 + this.Name.GetHashCode();
        }

        foreach (ColorEntryChannelDefinition channel in this.Channels)
        {
          hash = (hash * 486187739) + channel.GetHashCode();
        }
      }

      return hash;
    }

    public bool Equals(ColorEntryDefinition other)
    {
      bool result;
      int count;

      count = this.ChannelCount;

      // The name comparison is ordinal and case-sensitive, unlike the collection's name index. The
      // count check runs first so the loop's indices are valid for both arrays.
      result = other != null
               && String.Equals(this.Name, other.Name)
               && count == other.ChannelCount;

      if (result)
      {
        ColorEntryChannelDefinition[] left;
        ColorEntryChannelDefinition[] right;

        left = this.Channels;
        right = other.Channels;

        for (int i = 0; i < count; i++)
        {
          Debug.Assert(left[i] != null);
          Debug.Assert(right[i] != null);

          if (!left[i].Equals(right[i]))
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
