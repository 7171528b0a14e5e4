using System.IO;

namespace Cyotek.CopyTools
{
  /// <summary>
  /// Bitwise helpers for FileAttributes.
  /// </summary>
  internal static class FileAttributeExtensions
  {
    #region Static Methods

    /// <summary>
    /// Checks a mask to see if the specified file attribute is present
    /// </summary>
    /// <param name="attributes">The mask to check.</param>
    /// <param name="flag">The file attribute to check against.</param>
    /// <returns><c>true</c> if the value is present; otherwise <c>false</c>.</returns>
    public static bool HasAllFlags(this FileAttributes attributes, FileAttributes flag)
    {
      // Every bit in flag must be set, so a combined flag fails if any part is missing; a zero
      // flag always returns true.
      return (attributes & flag) == flag;
    }

    #endregion
  }
}
