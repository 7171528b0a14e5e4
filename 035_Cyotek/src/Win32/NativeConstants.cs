/*
 * Win32 error codes, shell file-operation codes for SHFILEOPSTRUCT.wFunc, and the info-level and
 * search options taken by FindFirstFileEx.
 */
namespace Cyotek.Win32
{
  /// <summary>
  /// Windows constants and enumerations used with <see cref="NativeMethods"/>.
  /// </summary>
  internal static class NativeConstants
  {
    #region Constants

    public const int ERROR_FILE_NOT_FOUND = 2;

    public const int ERROR_PATH_NOT_FOUND = 3;

    /// <summary>
    /// The FO_ values go in SHFILEOPSTRUCT.wFunc to choose copy, delete or move.
    /// </summary>
    public const uint FO_COPY = 2;

    public const uint FO_DELETE = 3;

    public const uint FO_MOVE = 1;

    #endregion

    #region Enums

    public enum ERROR
    {
      ERROR_SUCCESS = 0,
      ERROR_FILE_NOT_FOUND = 2,
      ERROR_PATH_NOT_FOUND = 3,
      ERROR_ACCESS_DENIED = 5,
      ERROR_NOT_SAME_DEVICE = 17,
      ERROR_SHARING_VIOLATION = 32,
      ERROR_FILE_EXISTS = 80,
      ERROR_ALREADY_EXISTS = 183,
      ERROR_OPERATION_ABORTED = 995,
      ERROR_REQUEST_ABORTED = 1235
    }

    public enum FINDEX_INFO_LEVELS
    {
      FindExInfoStandard = 0,
      /// <summary>
      /// FindExInfoBasic leaves the short 8.3 name in the find data empty.
      /// </summary>
      FindExInfoBasic = 1
    }

    public enum FINDEX_SEARCH_OPS
    {
      FindExSearchNameMatch = 0,
      FindExSearchLimitToDirectories = 1,
      FindExSearchLimitToDevices = 2
    }

    #endregion
  }
}
