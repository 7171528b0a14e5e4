/*
 * Shows a live list of the links a WebCrawler handles, with one row per URI and an icon for the
 * crawler's latest action on it. Assigning a crawler through Bind or the Crawler property hooks
 * its events. Each per-URI event goes to UpdateStatus, which moves onto the UI thread, looks the
 * URI up in the crawler's link map, stamps the new action on that LinkInfo, and adds or refreshes
 * its row. The start of a crawl clears the list and the end of a crawl reloads it. ExtendedEvents
 * chooses which crawler events feed the list, and changing either it or the crawler drops the old
 * subscriptions before adding new ones.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Collections;
using Cyotek.Net.Http;
using Cyotek.Web.Crawler.Ui.Resources;

namespace Cyotek.Web.Crawler.Ui
{
  public class ResultsListView : LinkInfoListView, IViewerInterface
  {
    #region Instance Fields

    /// <summary>
    /// In the shown code this is assigned only through the Crawler setter, so event subscriptions
    /// always follow it.
    /// </summary>
    private WebCrawler _crawler;

    /// <summary>
    /// Host viewer given by IViewerInterface.Initialize; it is null until then, which makes
    /// IsActive false.
    /// </summary>
    private IViewer _view;

    #endregion

    #region Constructors

    /// <summary>
    /// The static column list is passed to the base class, and the two values set here match the
    /// DefaultValue attributes on their overrides, so the designer treats them as unchanged.
    /// </summary>
    public ResultsListView()
             : base(_defaultColumns)
    {
      this.AutoScroll = true;
      this.EnableHighlighting = false;
    }

    #endregion

    #region Properties

    [DefaultValue(true)]
    public override bool AutoScroll
    {
      get { return base.AutoScroll; }
      set { base.AutoScroll = value; }
    }

    [DefaultValue(false)]
    public override bool EnableHighlighting
    {
      get { return base.EnableHighlighting; }
      set { base.EnableHighlighting = value; }
    }

    /// <summary>
    /// When true, the list also follows download, scan and skip events and does not hook Processed;
    /// when false, it hooks Processed instead of those.
    /// </summary>
    [DefaultValue(false)]
    public bool ExtendedEvents
    {
      get { return _extendedEvents; }
      set
      {
        if (_extendedEvents != value)
        {
          // Unhooking must come before the flag changes, because SubscribeCrawlerEvents reads the
          // flag; unsubscribing removes every handler whatever the flag, so none from the old mode
          // stays attached.
          this.UnsubscribeCrawlerEvents();
          _extendedEvents = value;
          this.SubscribeCrawlerEvents();
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    protected WebCrawler Crawler
    {
      get { return _crawler; }
      set
      {
        if (_crawler != value)
        {
          // The old crawler is detached first so it stops calling into this list; a null value
          // leaves the list attached to nothing.
          this.UnsubscribeCrawlerEvents();
          _crawler = value;
          this.SubscribeCrawlerEvents();
        }
      }
    }

    #endregion

    #region Methods

    public void Bind(WebCrawler crawler)
    {
      // Empties the shown rows before events from the new crawler can arrive.
      this.Bind(EmptyArray<LinkInfo>.Empty);
      this.Crawler = crawler;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Removing the handlers means the crawler's event delegates no longer hold this disposed
        // control or call into it.
        this.UnsubscribeCrawlerEvents();
      }

      base.Dispose(disposing);
    }
    /// <summary>
    /// Picks the row icon from the action that UpdateStatus last stamped on the entry. Skipped
    /// links get an icon for their skip reason, and any action without a case here, such as
    /// Processed, falls back to the base class key.
    /// </summary>
    protected override string GetImageKey(LinkInfo entry)
    {
      string iconKey;

      switch (entry.Action)
      {
        case WebCrawlerAction.Downloading:
          iconKey = IconNames.CrawlerStatusDownloading;
          break;
        case WebCrawlerAction.Downloaded:
          iconKey = IconNames.CrawlerStatusDownloaded;
          break;
        case WebCrawlerAction.Posting:
          iconKey = IconNames.CrawlerStatusPosting;
          break;
        case WebCrawlerAction.Processing:
          iconKey = IconNames.CrawlerStatusProcessing;
          break;
        case WebCrawlerAction.Posted:
          iconKey = IconNames.CrawlerStatusPosted;
          break;
        case WebCrawlerAction.Scanning:
          iconKey = IconNames.CrawlerStatusScanning;
          break;
        case WebCrawlerAction.Scanned:
          iconKey = IconNames.CrawlerStatusScanned;
          break;
        case WebCrawlerAction.Remapping:
          iconKey = IconNames.CrawlerStatusRemapping;
          break;
        case WebCrawlerAction.Remapped:
          iconKey = IconNames.CrawlerStatusRemapped;
          break;
        case WebCrawlerAction.Skipping:
          iconKey = WebCrawlerUiHelpers.GetSkipReasonIconKey(entry.SkipReason);
          break;
        case WebCrawlerAction.Exception:
          iconKey = IconNames.CrawlerStatusUriException;
          break;
        default:
          iconKey = base.GetImageKey(entry);
          break;
      }

      return iconKey;
    }

    #endregion

    #region IViewerInterface

    // The host tells every view of file and settings changes; the crawl results viewer rebinds the list to the
    // crawler itself, so these have nothing more to do.

    bool IViewerInterface.IsActive => _view != null && ServiceManager.Current.Application.IsViewActive(_view);

    IViewer IViewerInterface.View => _view;

    void IViewerInterface.Activated()
    { }

    void IViewerInterface.FileCreated()
    { }

    void IViewerInterface.FileOpened()
    { }

    void IViewerInterface.Initialize(IViewer view)
    {
      _view = view;
    }

    void IViewerInterface.OnStartupComplete()
    { }

    void IViewerInterface.RequestRefresh()
    { }

    void IViewerInterface.SettingsChanged()
    { }

    #endregion

    #region Event Handlers

    /// <summary>
    /// A finished crawl rebuilds the whole list through LoadItems.
    /// </summary>
    private void Crawler_Crawled(object sender, EventArgs e)
    {
      this.LoadItems();
    }

    /// <summary>
    /// A new crawl starts from an empty list.
    /// </summary>
    private void Crawler_Crawling(object sender, EventArgs e)
    {
      this.Clear();
    }

    #endregion

    #region Downloading

    private void Crawler_Downloaded(object sender, DownloadEventArgs e)
    {
      this.UpdateStatus(e, WebCrawlerAction.Downloaded);
    }

    private void Crawler_Downloading(object sender, UriCancelEventArgs e)
    {
      this.UpdateStatus(e, WebCrawlerAction.Downloading);
    }

    private void Crawler_DownloadBlockCompletion(object sender, DownloadProgressEventArgs e)
    {
      this.UpdateStatus(e, WebCrawlerAction.Downloading);
    }

    #endregion

    #region Post

    private void Crawler_Posted(object sender, UriEventArgs e)
    {
      this.UpdateStatus(e, WebCrawlerAction.Posted);
    }

    private void Crawler_Posting(object sender, UriCancelEventArgs e)
    {
      this.UpdateStatus(e, WebCrawlerAction.Posting);
    }

    #endregion

    #region Processing

    private void Crawler_Processed(object sender, UriEventArgs e)
    {
      this.UpdateStatus(e, WebCrawlerAction.Processed);
    }

    private void Crawler_Processing(object sender, UriCancelEventArgs e)
    {
      this.UpdateStatus(e, WebCrawlerAction.Processing);
    }

    #endregion

    #region Remapping

    private void Crawler_Remapped(object sender, UriEventArgs e)
    {
      this.UpdateStatus(e, WebCrawlerAction.Remapped);
    }

    private void Crawler_Remapping(object sender, UriCancelEventArgs e)
    {
      this.UpdateStatus(e, WebCrawlerAction.Remapping);
    }

    #endregion

    #region Scanning

    private void Crawler_Scanned(object sender, UriEventArgs e)
    {
      this.UpdateStatus(e, WebCrawlerAction.Scanned);
    }

    private void Crawler_Scanning(object sender, UriCancelEventArgs e)
    {
      this.UpdateStatus(e, WebCrawlerAction.Scanning);
    }

    #endregion

    #region Uri Handlers

    private void Crawler_UriException(object sender, UriExceptionEventArgs e)
    {
      this.UpdateStatus(e, WebCrawlerAction.Exception);
    }

    private void Crawler_UriSkipped(object sender, UriSkippedEventArgs e)
    {
      this.UpdateStatus(e, WebCrawlerAction.Skipping);
    }

    #endregion

    #region update

    /// <summary>
    /// Shared target of every per-URI handler: it finds the URI carried by e, marks that link's
    /// LinkInfo with status, then adds or refreshes its row.
    /// </summary>
    protected virtual void UpdateStatus(EventArgs e, WebCrawlerAction status)
    {
      // Off the UI thread, Invoke runs this same method on the control's thread and blocks the
      // caller until it returns, so the list is only changed on the UI thread.
      if (this.InvokeRequired)
      {
        this.Invoke(new Action<EventArgs, WebCrawlerAction>(this.UpdateStatus), e, status);
      }
      else
      {
        UriCancelEventArgs ue;

        // The URI comes from the first of UriCancelEventArgs, UriExceptionEventArgs or
        // UriEventArgs that e turns out to be; for any other argument type uri stays null and the
        // call changes nothing.
        ue = e as UriCancelEventArgs;

        Uri uri;

        if (ue != null)
        {
          uri = ue.Uri;
        }
        else
        {
          UriExceptionEventArgs ee;

          ee = e as UriExceptionEventArgs;

          if (ee != null)
          {
            uri = ee.Uri;
          }
          else
          {
            UriEventArgs uee;

            uee = e as UriEventArgs;

            if (uee != null)
            {
              uri = uee.Uri;
            }
            else
            {
              uri = null;
            }
          }
        }

        if (uri != null)
        {
          int index;

          // A result of -1 means this URI has no row yet.
          index = this.GetIndex(uri);

          LinkInfo entry;

          entry = this.Crawler.Settings.LinkMap[uri];
          // The action is set before the row is built or updated, so GetImageKey sees it; for
          // example, Crawler_UriSkipped passes Skipping, so the row gets its skip reason icon.
          entry.Action = status;

          if (index == -1)
          {
            this.AddItem(entry);
          }
          else
          {
            ListViewItem item;

            // If this returns null, the row is neither updated nor redrawn.
            item = this.GetDisplayItem(index);

            if (item != null)
            {
              this.UpdateUriItem(entry, item);

              // Repaints the row so that the new icon and values show.
              this.InvalidateItem(index);
            }
          }
        }
      }
    }

    #endregion

    #region subscribe

    /// <summary>
    /// Crawling, Processing, Crawled, the posting and remapping pair and UriException are hooked in
    /// both modes; the download, scan and skip events are hooked only in extended mode, and
    /// Processed only outside it.
    /// </summary>
    private void SubscribeCrawlerEvents()
    {
      if (_crawler != null)
      {
        _crawler.Crawling += this.Crawler_Crawling;
        _crawler.Processing += this.Crawler_Processing;
        _crawler.Crawled += this.Crawler_Crawled;

        if (this.ExtendedEvents)
        {
          _crawler.Downloaded += this.Crawler_Downloaded;
          _crawler.Downloading += this.Crawler_Downloading;
          _crawler.Scanning += this.Crawler_Scanning;
          _crawler.Scanned += this.Crawler_Scanned;
          _crawler.UriSkipped += this.Crawler_UriSkipped;
        }
        else
        {
          _crawler.Processed += this.Crawler_Processed;
        }

        _crawler.Posting += this.Crawler_Posting;
        _crawler.Posted += this.Crawler_Posted;
        _crawler.Remapping += this.Crawler_Remapping;
        _crawler.Remapped += this.Crawler_Remapped;
        _crawler.UriException += this.Crawler_UriException;
      }
    }

    /// <summary>
    /// Unsubscribes the crawler events.
    /// </summary>
    private void UnsubscribeCrawlerEvents()
    {
      // Every handler is removed whatever the mode; removing a delegate that was never added
      // leaves a C# event unchanged, so this needs no record of what was hooked.
      if (_crawler != null)
      {
        _crawler.Crawling -= this.Crawler_Crawling;
        _crawler.Processing -= this.Crawler_Processing;
        _crawler.Crawled -= this.Crawler_Crawled;
        _crawler.Downloaded -= this.Crawler_Downloaded;
        _crawler.Downloading -= this.Crawler_Downloading;
        _crawler.Processed -= this.Crawler_Processed;
        _crawler.Posting -= this.Crawler_Posting;
        _crawler.Posted -= this.Crawler_Posted;
        _crawler.Remapping -= this.Crawler_Remapping;
        _crawler.Remapped -= this.Crawler_Remapped;
        _crawler.Scanning -= this.Crawler_Scanning;
        _crawler.Scanned -= this.Crawler_Scanned;
        _crawler.UriException -= this.Crawler_UriException;
        _crawler.UriSkipped -= this.Crawler_UriSkipped;
      }
    }

    #endregion

    #region Fields

    /// <summary>
    /// Columns in display order, passed to the base constructor; being static, it is ready before
    /// any instance constructor runs.
    /// </summary>
    private static readonly LinkInfoListViewColumn[] _defaultColumns = new[]
                                                                       {
                                                                         LinkInfoListViewColumn.Uri,
                                                                         LinkInfoListViewColumn.HttpStatus,
                                                                         LinkInfoListViewColumn.Status,
                                                                         LinkInfoListViewColumn.SkipReason,
                                                                         LinkInfoListViewColumn.ContentLength,
                                                                         LinkInfoListViewColumn.RedirectsTo
                                                                       };

    /// <summary>
    /// Backing field for ExtendedEvents; it starts false, matching the DefaultValue on the
    /// property.
    /// </summary>
    private bool _extendedEvents;

    #endregion
  }
}
