/*
 * Immutable span of text, given as a Start and a Length, used to mark ranges for highlighting.
 */
namespace Cyotek.GifAnimator.Extensions.EffectBuilder
{
  internal struct Selection
  {
    #region Fields

    public readonly int Length;

    public readonly int Start;

    #endregion

    #region Constructors

    public Selection(int start, int length)
    {
      this.Start = start;
      this.Length = length;
    }

    #endregion

    #region  Methods

    /// <summary>
    /// Strict at both ends: a point equal to Start or to Start + Length returns false.
    /// </summary>
    public bool Contains(int point)
    {
      return point > this.Start && point < this.Start + this.Length;
    }

    #endregion
  }
}
