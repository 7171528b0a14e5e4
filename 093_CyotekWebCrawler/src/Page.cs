/*
 * Holds what the crawler records about one page. Its properties are plain field wrappers with no
 * validation or change notification, and Uri and Name come from the WebCrawlerItem base.
 */
using Cyotek.Net.Http;

namespace Cyotek.Web.Crawler
{
  public class Page : WebCrawlerItem
  {
    #region Fields

    private string _contentType;
    private string _description;

    private bool _isExcluded;
    private bool _isMissing;
    private string _lastModified;
    private bool _outOfDate;
    private Folder _parent;
    private string _title;

    #endregion

    #region Constructors

    public Page()
    {
    }

    /// <summary>
    /// Each constructor chains to the shorter one, so Page(uri, name) sets Uri before Name.
    /// </summary>
    public Page(string uri)
      : this()
    {
      this.Uri = uri;
    }

    public Page(string uri, string name)
      : this(uri)
    {
      this.Name = name;
    }

    #endregion

    #region Properties

    public string ContentType
    {
      get { return _contentType; }
      set { _contentType = value; }
    }

    public string Description
    {
      get { return _description; }
      set { _description = value; }
    }

    public bool IsExcluded
    {
      get { return _isExcluded; }
      set { _isExcluded = value; }
    }

    public bool IsMissing
    {
      get { return _isMissing; }
      set { _isMissing = value; }
    }

    /// <summary>
    /// Kept as the text it was given, not parsed into a date, so callers must compare or format it
    /// themselves.
    /// </summary>
    public string LastModified
    {
      get { return _lastModified; }
      set { _lastModified = value; }
    }

    public bool OutOfDate
    {
      get { return _outOfDate; }
      set { _outOfDate = value; }
    }

    /// <summary>
    /// Assigning this changes only this page's reference, and nothing here adds the page to the
    /// Folder.
    /// </summary>
    public Folder Parent
    {
      get { return _parent; }
      set { _parent = value; }
    }

    public string Title
    {
      get { return _title; }
      set { _title = value; }
    }

    #endregion
  }
}
