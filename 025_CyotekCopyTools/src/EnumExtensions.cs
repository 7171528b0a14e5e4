/*
 * Tests whether every bit of a FileAttributes mask is set in a value.
 */
using System.IO;

namespace Cyotek.CopyTools
{
  internal static class EnumExtensions
  {
    #region Methods

    public static bool IsFlagSet(this FileAttributes value, FileAttributes check)
    {
      return (value & check) == check;
    }

    #endregion
  }
}
