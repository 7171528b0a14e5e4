namespace Cyotek.SitemapCreator.Options
{
  /// <summary>
  /// Provider setting names common to the providers.
  /// </summary>
  public static class Common
  {
    #region Constants

    // the name the ASP.NET provider's settings editor stores the file under
    public const string DestinationFolderProperty = "FilePath";

    #endregion
  }
}
