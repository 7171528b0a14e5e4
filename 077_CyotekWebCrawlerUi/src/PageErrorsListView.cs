using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Cyotek.Net.Http;

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>
  /// Provides a specialized list view for displaying crawled pages that have caused errors
  /// </summary>
  public sealed class PageErrorsListView : LinkInfoListView
  {
    #region Static Fields

    /// <summary>
    /// Key for this control's Events list, so the handler is stored only when someone subscribes.
    /// </summary>
    private static readonly object _showOnlyCurrentChanged = new object();

    /// <summary>
    /// Column set handed to the base list view; its order is the order the columns appear in.
    /// </summary>
    private static readonly LinkInfoListViewColumn[] _columns = new[]
                                                                {
                                                                  LinkInfoListViewColumn.Uri,
                                                                  LinkInfoListViewColumn.Status,
                                                                  LinkInfoListViewColumn.Error
                                                                };

    #endregion

    #region Fields

    private bool _showOnlyCurrent;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PageErrorsListView"/> class.
    /// </summary>
    public PageErrorsListView()
      : base(_columns)
    {
      // Matches the DefaultValue(true) on ShowOnlyCurrent, so by default only links that carry an
      // exception are listed.
      _showOnlyCurrent = true;
    }

    #endregion

    #region Events

    /// <summary>
    /// Occurs when the <see cref="ShowOnlyCurrent"/> property value changes.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler ShowOnlyCurrentChanged
    {
      add => this.Events.AddHandler(_showOnlyCurrentChanged, value);
      remove => this.Events.RemoveHandler(_showOnlyCurrentChanged, value);
    }

    /// <summary>
    /// Returns true if a link is an error (HTTP or other)
    /// </summary>
    /// <param name="l">The link to inspect</param>
    /// <returns>True if link is an error (HTTP or otherwise); otherwise, False</returns>
    private static bool Filter(LinkInfo l)
    {
      bool result;

      // Any 4xx or 5xx status counts as an error even when no error text was recorded.
      if (HttpClient.IsClientErrorResponse(l.HttpStatus) ||
          HttpClient.IsServerErrorResponse(l.HttpStatus))
      {
        result = true;
      }
      else
      {
        // Other statuses still count when error text is present, so failures such as timeouts with
        // no HTTP status are included.
        result = !string.IsNullOrEmpty(l.ErrorText);
      }

      return result;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets whether to display all content that has generated an error, or only the root URIs
    /// </summary>
    [Category("Behavior")]
    [DefaultValue(true)]
    public bool ShowOnlyCurrent
    {
      get => this._showOnlyCurrent;
      set
      {
        bool old;

        old = _showOnlyCurrent;

        // Setting the same value again does nothing, which avoids reloading the list.
        if (old != value)
        {
          this._showOnlyCurrent = value;
          this.OnShowOnlyRootsChanged(EventArgs.Empty);
        }
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Binds the specified link map to the list
    /// </summary>
    /// <param name="linkMap">The <see cref="LinkInfoCollection"/> containing the links to process</param>
    public void LoadFrom(LinkInfoCollection linkMap)
    {
      // Filters by the current ShowOnlyCurrent value; changing that value later reapplies the
      // filter through LoadItems.
      this.Bind(linkMap.Where(this.Match));
    }

    /// <summary>
    /// Raises the <see cref="ShowOnlyCurrentChanged"/> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void OnShowOnlyRootsChanged(EventArgs e)
    {
      // The list is reloaded before handlers run, so subscribers see the new contents.
      this.LoadItems();

      if (this.Events[_showOnlyCurrentChanged] is EventHandler handler)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Matches the specified link for inclusion in the list.
    /// </summary>
    /// <param name="l">The link to match.</param>
    /// <returns>
    ///   <c>true</c> if <paramref name="l"/> matches; otherwise, <c>false</c>.
    /// </returns>
    private bool Match(LinkInfo l)
    {
      bool result;

      if (this._showOnlyCurrent)
      {
        // In this mode only links whose Exception is set count, and HTTP error statuses without an
        // exception are left out.
        result = l.Exception != null;
      }
      else
      {
        result = PageErrorsListView.Filter(l);
      }

      return result;
    }

    #endregion
  }
}
