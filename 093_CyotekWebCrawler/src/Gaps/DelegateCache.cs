namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// Shared converter delegates, so LINQ projections don't allocate a new delegate each time.
  /// </summary>
  internal sealed class DelegateCache
  {
    #region Fields

    public static readonly DelegateCache Instance = new DelegateCache();

    #endregion

    #region Methods

    public UriInfo CreateUriInfo(LinkInfo linkInfo)
    {
      return new UriInfo(linkInfo.Uri, linkInfo.Source, linkInfo.SourceTag);
    }

    #endregion
  }
}
