using System;
using System.Drawing;

namespace Cyotek.Spriter
{
  /// <summary>
  /// The builder's packer: the older ImagePacker under the names the builder sets. Packing starts at the
  /// preferred size and grows along the orientation by the shortest sprite length.
  /// </summary>
  internal class SpritePacker : ImagePacker
  {
    #region Constructors

    public SpritePacker(Type packerType, SpriterProject project)
      : base(packerType, project)
    {
      this.GrowthStep = 1;
    }

    #endregion

    #region Properties

    public bool ForceToPowerOfTwo
    {
      get { return this.PowerOfTwo; }
      set { this.PowerOfTwo = value; }
    }

    public int MinimumLength
    {
      get { return this.GrowthStep; }
      set { this.GrowthStep = Math.Max(1, value); }
    }

    public Size PreferredSize
    {
      get { return this.MaximumSize; }
      set { this.MaximumSize = value; }
    }

    public bool Sort
    {
      get { return this.SortImages; }
      set { this.SortImages = value; }
    }

    #endregion
  }
}
