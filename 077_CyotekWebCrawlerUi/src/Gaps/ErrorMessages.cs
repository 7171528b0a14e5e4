namespace Cyotek.Web.Crawler.Resources
{
  /// <summary>Error texts of the crawler UI commands.</summary>
  internal static class ErrorMessages
  {
    #region Constants

    public const string ResourceUriNotFound = "'{0}' is not in the link map.";

    public const string ResourceUriNotFoundOnDisk = "The local file of '{0}' was not found.";

    #endregion
  }
}
