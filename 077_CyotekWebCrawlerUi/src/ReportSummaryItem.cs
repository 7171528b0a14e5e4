/*
 * Holds a content type together with a link count, a size total kept as a long and a visibility
 * flag, with no logic of its own.
 */
namespace Cyotek.Web.Crawler.Ui
{
  public class ReportSummaryItem
  {
    #region Fields

    private string _contentType;

    private long _folderSize;

    private int _linkCount;

    private bool _visible;

    #endregion

    #region Constructors

    public ReportSummaryItem()
    {
      // New items start visible, so Visible has to be cleared explicitly to hide one.
      this.Visible = true;
    }

    #endregion

    #region Properties

    public string ContentType
    {
      get { return _contentType; }
      set { _contentType = value; }
    }

    public long FolderSize
    {
      get { return _folderSize; }
      set { _folderSize = value; }
    }

    public int LinkCount
    {
      get { return _linkCount; }
      set { _linkCount = value; }
    }

    public bool Visible
    {
      get { return _visible; }
      set { _visible = value; }
    }

    #endregion
  }
}
