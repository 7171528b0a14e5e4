using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>
  /// Provides a specialized list view for displaying crawled pages.
  /// </summary>
  public sealed class PagesListView : LinkInfoListView
  {
    #region Static Fields

    /// <summary>
    /// Column set handed to the base list view; its order is the order the columns appear in.
    /// </summary>
    private static readonly LinkInfoListViewColumn[] _columns = new[]
                                                                {
                                                                  LinkInfoListViewColumn.Uri,
                                                                  LinkInfoListViewColumn.ContentType,
                                                                  LinkInfoListViewColumn.Title,
                                                                  LinkInfoListViewColumn.Description,
                                                                  LinkInfoListViewColumn.LastModified,
                                                                  LinkInfoListViewColumn.LocalFile
                                                                };

    #endregion
    

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PagesListView"/> class.
    /// </summary>
    public PagesListView()
      : base(_columns)
    {
    }
    #endregion

    #region Methods

    /// <summary>
    /// Binds the specified link map to the list
    /// </summary>
    /// <param name="linkMap">The <see cref="LinkInfoCollection"/> containing the links to process</param>
    public void LoadFrom(LinkInfoCollection linkMap)
    {
      // Every link that is not excluded is listed, whether or not it failed, so failed pages
      // appear here and in the errors list.
      this.Bind(linkMap.Where(l => !l.Excluded));
    }
    #endregion
  }
}
