/*
 * Tree node that carries a crawled address and a separate display string, both of which can be set
 * after construction.
 */
using System;
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui
{
  public class CrawlerTreeNode : TreeNode
  {
    #region Fields

    private string _displayUri;

    private Uri _uri;

    #endregion Fields

    #region Constructors

    public CrawlerTreeNode()
    {
    }

    public CrawlerTreeNode(IWebCrawlerItem item)
      : this()
    {
      // An item whose address is empty or fails validation leaves Uri null instead of throwing.
      if (!String.IsNullOrEmpty(item.Uri) && UriHelpers.IsValidUri(item.Uri))
      {
        _uri = UriHelpers.CreateUri(item.Uri);
      }
    }

    public CrawlerTreeNode(Uri uri)
      : this() => _uri = uri;

    #endregion Constructors

    #region Properties

    public string DisplayUri
    {
      get => _displayUri;
      set => _displayUri = value;
    }

    public Uri Uri
    {
      get => _uri;
      set => _uri = value;
    }

    #endregion Properties

    #region Methods

    public Uri GetUri() => _uri;

    #endregion Methods
  }
}
