namespace Cyotek.Web.Crawler.Validators
{
  /// <summary>
  /// Fixed names used by the validators: the help page and HTTP header names.
  /// </summary>
  internal static class Constants
  {
    #region Constants

    public const string HelpHtml = "help.html";

    #endregion
  }

  internal static class HttpHeaders
  {
    #region Constants

    public const string Location = "Location";

    #endregion
  }
}
