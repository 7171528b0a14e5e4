namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>
  /// List of links (address, status and type) for the link map and link properties dialogs.
  /// </summary>
  public class LinksListView : LinkInfoListView
  {
    #region Static Fields

    private static readonly LinkInfoListViewColumn[] _columns =
    {
      LinkInfoListViewColumn.Uri,
      LinkInfoListViewColumn.HttpStatus,
      LinkInfoListViewColumn.ContentType,
      LinkInfoListViewColumn.Title
    };

    #endregion

    #region Constructors

    public LinksListView()
      : base(_columns)
    {
    }

    #endregion
  }
}
