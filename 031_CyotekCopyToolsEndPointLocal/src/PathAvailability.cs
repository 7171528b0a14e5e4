/*
 * Decides whether a path can be reached by its form: a drive-letter path, a UNC path or a rooted
 * path with a leading separator, each checked with the matching device test. Null, one-character,
 * relative and all other forms count as offline.
 */
using System.IO;
using Cyotek.IO;

namespace Cyotek.CopyTools.EndPoint.Local
{
  internal static class PathAvailability
  {
    #region Methods

    public static bool IsLocationOnline(string path)
    {
      bool result;

      if (!string.IsNullOrEmpty(path) && path.Length > 1)
      {
        // A second character equal to the volume separator marks a drive path such as "D:\Backup".
        if (path[1] == System.IO.Path.VolumeSeparatorChar)
        {
          result = Cyotek.IO.Path.IsDeviceReady(path);
        }
        else if (Cyotek.IO.Path.IsUncPath(path))
        {
          // Tested before the leading-separator branch, because a UNC path such as
          // "\\server\share" also starts with a separator.
          result = Cyotek.IO.Path.IsUncDeviceReady(path);
        }
        else if (path[0] == System.IO.Path.DirectorySeparatorChar)
        {
          // an absolute path of a system without drive letters
          result = Cyotek.IO.Path.IsDeviceReady(path);
        }
        else
        {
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
