/*
 * Shows only the links that changed between crawls, in a list view restricted to the URI, content
 * type, title and description columns.
 */
using System;
using System.Linq;
using Cyotek.Web.Crawler;

namespace Cyotek.Web.Crawler.Ui
{
  public sealed class CrawlDifferencesListView : LinkInfoListView
  {
    #region Constants

    private static readonly LinkInfoListViewColumn[] _columns =
    {
      LinkInfoListViewColumn.Uri,
      LinkInfoListViewColumn.ContentType,
      LinkInfoListViewColumn.Title,
      LinkInfoListViewColumn.Description
    };

    #endregion

    #region Constructors

    public CrawlDifferencesListView() : base(_columns)
    {
    }

    public void LoadFrom(LinkInfoCollection linkMap)
    {
      // Excluded links are dropped first; a link is kept if it is either missing or new/updated,
      // and the filtered sequence is handed to Bind.
      this.Bind(linkMap.Where(x => !x.Excluded && (x.IsMissing || x.IsNewOrUpdated)));
    }

    #endregion
  }
}
