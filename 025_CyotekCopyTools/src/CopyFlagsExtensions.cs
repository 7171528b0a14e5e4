/*
 * Adds a helper that tests CopyFlags values for one or more bits.
 */
using System.Runtime.CompilerServices;

namespace Cyotek.CopyTools
{
  public static class CopyFlagsExtensions
  {
    #region Methods

    /// <summary>
    /// True only when every bit of flag is set in value, so a combined flag needs all its bits and
    /// a zero flag always returns true.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public static bool IsFlagSet(this CopyFlags value, CopyFlags flag)
    {
      return (value & flag) == flag;
    }

    #endregion Methods
  }
}
