/*
 * Sorts sprite images largest first: descending width, then descending height when widths are
 * equal.
 */
using System.Collections.Generic;
using System.Drawing;

namespace Cyotek.Spriter
{
  public sealed class RectangleSizeComparer : IComparer<SpriteImage>
  {
    #region Static Fields

    /// <summary>
    /// A single shared instance, since the comparer holds no state.
    /// </summary>
    public static readonly RectangleSizeComparer Default = new RectangleSizeComparer();

    #endregion Static Fields

    public int Compare(SpriteImage x, SpriteImage y)
    {
      Size size = x.Size;
      int result = 0;

      if (result == 0)
      {
        int width = size.Width;

        size = y.Size;
        // Negating CompareTo reverses the order, so a wider x sorts before y.
        result = -width.CompareTo(size.Width);
      }

      if (result == 0)
      {
        size = x.Size;

        int height = size.Height;

        size = y.Size;
        result = -height.CompareTo(size.Height);
      }

      return result;
    }
  }
}
