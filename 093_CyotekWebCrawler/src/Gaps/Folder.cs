using System;

namespace Cyotek.Web.Crawler
{
  /// <summary>
  /// A folder of the sitemap tree: its child folders and its pages.
  /// </summary>
  public class Folder : WebCrawlerItem
  {
    #region Constructors

    public Folder(Uri uri, Uri baseUri, string name)
    {
      this.Uri = uri.OriginalString;
      this.OriginalUri = baseUri.OriginalString;
      this.Name = name;
      this.Folders = new FolderCollection(this);
      this.Pages = new PageCollection(this);
    }

    #endregion

    #region Properties

    public FolderCollection Folders { get; set; }

    public bool IsExcluded { get; set; }

    public Folder Owner { get; set; }

    public PageCollection Pages { get; set; }

    #endregion
  }
}
