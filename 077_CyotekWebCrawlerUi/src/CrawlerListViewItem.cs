/*
 * Extends a WinForms ListViewItem with a Uri so that a list row can carry the address it shows.
 * The Uri is either set directly or parsed from a crawler item.
 */
using System;
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui
{
  public class CrawlerListViewItem : ListViewItem
  {
    #region Instance Fields

    private Uri _uri;

    #endregion

    #region Constructors

    public CrawlerListViewItem()
    { }

    public CrawlerListViewItem(IWebCrawlerItem item)
      : this()
    {
      // A null, empty or invalid item address leaves _uri null.
      if (!string.IsNullOrEmpty(item.Uri) && UriHelpers.IsValidUri(item.Uri))
      {
        _uri = UriHelpers.CreateUri(item.Uri);
      }
    }

    public CrawlerListViewItem(Uri uri)
      : this()
    {
      _uri = uri;
    }

    #endregion

    #region Properties

    public Uri Uri
    {
      get { return _uri; }
      set { _uri = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns the same field as the Uri property.
    /// </summary>
    public Uri GetUri()
    {
      return _uri;
    }

    #endregion
  }
}
