namespace Cyotek.Web.Crawler
{
  public partial class WebCrawler
  {
    #region Constants

    /// <summary>Asked by the header editors (077) when a header line can't be read.</summary>
    public const string MessageInvalidHeaders = "One or more headers are not valid and will be lost. Do you want to continue?";

    #endregion
  }
}
