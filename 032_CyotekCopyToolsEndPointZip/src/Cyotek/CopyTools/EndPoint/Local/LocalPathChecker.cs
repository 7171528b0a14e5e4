using System.IO;

namespace Cyotek.CopyTools.EndPoint.Local
{
  /// <summary>
  /// Reports whether the drive or share behind a path is currently reachable.
  /// </summary>
  internal static class LocalPathChecker
  {
    #region Public Static Methods

    /// <summary>
    /// Determines whether the supplied path is online.
    /// </summary>
    /// <param name="path">The path to check.</param>
    /// <returns><see langword="true" /> if the path is online; otherwise, <see langword="false" />.</returns>
    public static bool IsLocationReady(string path)
    {
      bool result;

      // At least two characters are needed to test for a drive letter followed by a volume
      // separator.
      if (!string.IsNullOrEmpty(path) && path.Length > 1)
      {
        if (path[1] == Path.VolumeSeparatorChar)
        {
          result = Cyotek.IO.Path.IsDeviceReady(path);
        }
        else if (Cyotek.IO.Path.IsUncPath(path))
        {
          result = Cyotek.IO.Path.IsUncDeviceReady(path);
        }
        else if (path[0] == Path.DirectorySeparatorChar)
        {
          // an absolute path of a system without drive letters
          result = Cyotek.IO.Path.IsDeviceReady(path);
        }
        else
        {
          // Relative paths and other forms are always reported as not ready.
          result = false;
        }
      }
      else
      {
        result = false;
      }

      return result;
    }

    #endregion
  }
}
