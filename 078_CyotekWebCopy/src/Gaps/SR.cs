/*
 * Holds fixed English messages for a project with no save folder, with no website address, or with
 * an address that is not valid.
 */
namespace Cyotek.WebCopy
{
  /// <summary>
  /// Messages of the website copier.
  /// </summary>
  internal static class SR
  {
    #region Constants

    public const string ExceptionWebsiteCopierProjectSaveFolderNul = "The project has no save folder.";

    public const string ExceptionWebsiteCopierProjectUriEmpty = "The project has no website address.";

    public const string ExceptionWebsiteCopierProjectUriInvalid = "The project's website address is not valid.";

    #endregion
  }
}
