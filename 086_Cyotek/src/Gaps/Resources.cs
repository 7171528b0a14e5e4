/*
 * Exception messages for failed project loads. Only Exceptions_FileNotFound has a placeholder,
 * {0}, so it alone needs string.Format with an argument.
 */
namespace Cyotek.Web.Crawler.Serialization
{
  /// <summary>
  /// Text used by the project reader.
  /// </summary>
  internal static class Resources
  {
    #region Constants

    public const string Exceptions_FileNotFound = "The project file '{0}' was not found.";

    public const string Exceptions_ProjectInvalidOrCorrupt = "The project file is invalid or corrupt.";

    public const string Exceptions_ProjectVersion = "The file is not a project of this type.";

    #endregion
  }
}
