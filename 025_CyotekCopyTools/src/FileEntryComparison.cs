using System;

namespace Cyotek.CopyTools
{
  /// <summary>
  /// Compares file entries of two end points.
  /// </summary>
  internal static class FileEntryComparison
  {
    #region Methods

    /// <summary>
    /// Whether the source was written after the target, both times cut to the given precision.
    /// </summary>
    public static bool IsNewer(FileEntryBase source, FileEntryBase target, TruncateDateTimeComponent precision)
    {
      return source.LastWriteTimeUtc.Truncate(precision) > target.LastWriteTimeUtc.Truncate(precision);
    }

    #endregion
  }
}
