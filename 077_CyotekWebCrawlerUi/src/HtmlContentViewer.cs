/*
 * Shows one crawled resource in six tabs: decoded source, a file view of the raw bytes, response
 * cookies, request headers, response headers, and the links a registered document crawler finds in
 * the content. A Populate overload stores the resource's bytes, headers, encoding, content type
 * and address in fields, then marks every tab stale. Each tab's viewer control is built the first
 * time the tab is selected. Its content is rebuilt from the fields only when the tab is selected
 * while stale, so switching back and forth repeats no work.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Registry = Cyotek.Web.Crawler.CrawlerRegistry.Registry;
using Cyotek.ExceptionHandler;
using Cyotek.IO;
using Cyotek.Net.Http;
using Cyotek.Windows.Forms;
using File = System.IO.File;

namespace Cyotek.Web.Crawler.Ui
{
  public class HtmlContentViewer : UserControl
  {
    #region Fields

    /// <summary>
    /// Per tab, whether its viewer control has been created. It is set once and never cleared.
    /// </summary>
    private readonly bool[] _initialized;

    /// <summary>
    /// True marks a tab whose content must be rebuilt the next time it is shown. Load clears it
    /// after rebuilding.
    /// </summary>
    private readonly bool[] _loaded;
    private Encoding _encoding;
    private string _fileType;
    private CookieCollection _responseCookies;
    private WebCrawler _crawler;

    /// <summary>
    /// Raw response body. The LinkInfo overload sets it to null because it carries no body, so
    /// Source shows empty text and the file view gets no path.
    /// </summary>
    private byte[] _data;

    private Registry _documentCrawlerRegistry;

    private HttpHeaderCollection _requestHeaders;

    private HttpHeaderCollection _responseHeaders;

    private WebCrawlerProject _settings;
    /// <summary>
    /// Reused across loads so the file view always reads the same path. It is disposed with the
    /// control.
    /// </summary>
    private TempFile _tempFile;
    private Uri _uri;
    private IContainer components;
    private TabList tabList;
    private TabListPage tabPageFile;
    private TabListPage tabPageLinks;
    private TabListPage tabPageRequestHeaders;
    private TabListPage tabPageResponseCookies;
    private TabListPage tabPageResponseHeaders;
    private TabListPage tabPageSource;
    #endregion Fields

    #region Constructors

    public HtmlContentViewer()
    {
      InitializeComponent();

      // Both arrays are sized from the page count, so InitializeComponent must run first.
      _loaded = new bool[tabList.TabListPageCount];
      _initialized = new bool[tabList.TabListPageCount];
    }

    #endregion Constructors

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public WebCrawlerProject Settings
    {
      get => _settings;
      set => _settings = value;
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Resets the viewer to a link's stored metadata, with no body or cookies, and refreshes the
    /// visible tab.
    /// </summary>
    public void Populate(LinkInfo link)
    {
      _tempFile = null;

      _requestHeaders = link.HasRequestHeaders ? new HttpHeaderCollection(link.GetRequestHeaders()) : null;
      _responseHeaders = link.HasResponseHeaders ? new HttpHeaderCollection(link.GetResponseHeaders()) : null;

      _data = null;
      _encoding = link.GetEncoding();
      _fileType = link.ContentType;
      _uri = link.Uri;
      _responseCookies = null;

      UnInitialise();
    }

    private void Populate(IHttpRequest request, IHttpResponse response)
    {
      _requestHeaders = request.Headers;
      _responseHeaders = response.Headers;
      _fileType = MimeHelpers.GetMimeType(response.ContentType);
      // When the response states no encoding, the bytes are sniffed instead. This is why the
      // public overload reads _data before calling here.
      _encoding = response.Encoding ?? EncodingDetector.DetectBytesEncoding(_data);
      _uri = response.Uri;
      _responseCookies = response.Cookies;

      UnInitialise();
    }

    /// <summary>
    /// Reads the body, then closes the response and populates in every case, so headers still show
    /// when reading fails. The read error is rethrown once the finally block has run.
    /// </summary>
    public void Populate(HttpClient client,
                         IHttpRequest request,
                         IHttpResponse response)
    {
      try
      {
        _data = client.GetResponseData(response);
      }
      catch
      {
        _data = null;
        throw;
      }
      finally
      {
        response.Close();

        Populate(request, response);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        _tempFile?.Dispose();
        components?.Dispose();
      }

      base.Dispose(disposing);
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // Fills whichever tab is selected when the control first loads.
      UnInitialise();
    }

    /// <summary>
    /// Fills the tab as it is about to be selected, so it appears with content already in place.
    /// </summary>
    private void OnTabListPageSelecting(object sender,
                                        TabListCancelEventArgs e)
      => SelectTab(e.TabPageIndex);

    private void OnTabPageSelected(object sender,
                                   EventArgs e)
    {
    }

    /// <summary>
    /// Creation must come before loading because Load casts the page's first child control. Errors
    /// from either step go to ExceptionManager with the given title and message.
    /// </summary>
    private void SelectTab(int index)
    {
      this.UseWaitCursor = true;
      ExceptionManager.PerformAction(() =>
      {
        Initialise(index);
        Load(index);
      }, "Failed to display tab", "Unable to display the content of the selected tab.");
      this.UseWaitCursor = false;
    }

    /// <summary>
    /// Builds the crawler only once, using the project settings or a default project, and registers
    /// the HTML and CSS link crawlers on it. The registry, by contrast, is disposed and recreated
    /// on every call.
    /// </summary>
    private void RegisterDocumentCrawlers()
    {
      if (_crawler is null)
      {
        _crawler = new WebCrawler(_settings ?? new WebCrawlerProject());
        _crawler.DocumentCrawlers.Register("Advanced HTML Crawler", typeof(Cyotek.Web.Crawler.DocumentCrawlers.AdvancedHtmlLinkCrawler));
        _crawler.DocumentCrawlers.Register("CSS Crawler", typeof(Cyotek.Web.Crawler.DocumentCrawlers.CssLinkCrawler));
      }

      _documentCrawlerRegistry?.Dispose();
      _documentCrawlerRegistry = _crawler.DocumentCrawlers.CreateRegistry();
    }

    private void Initialise(int index)
    {
      const string title = "Failed to initialise tab";
      const string message = "Unable to create a control to view the content. Is a control available to handle this type of content, or is a plugin missing?";

      if (!_initialized[index])
      {
        // The tab is flagged before creation, so a tab whose control fails to build is not retried
        // on later selections.
        _initialized[index] = true;

        try
        {
          Control newChild;

          // The index is cast straight to TabKind, so the page order in InitializeComponent must
          // match the enum.
          switch ((TabKind)index)
          {
            case TabKind.Source:
              newChild = new FixedBorderTextEditor
              {
                IsReadOnly = true
              };
              break;

            case TabKind.File:
              newChild = new LinkViewPanel();
              break;

            case TabKind.Cookies:
              newChild = new CookieListView { EmptyText = "No cookies received" };
              break;

            case TabKind.RequestHeaders:
            case TabKind.ResponseHeaders:
              newChild = new HttpHeaderListView();
              break;
            case TabKind.Links:
              newChild = new FixedBorderTextEditor
              {
                IsReadOnly = true,
              };
              break;
            default:
              throw new ArgumentOutOfRangeException(nameof(index));
          }

          newChild.Dock = DockStyle.Fill;
          tabList.TabListPages[index].Controls.Add(newChild);
        }
        catch (Exception ex)
        {
          ExceptionManager.ProcessUserException(ex, title, message);
        }
      }
    }

    /// <summary>
    /// Fills the Links tab (page 5) using a crawler registered for the content type. Discovered
    /// URIs come first, followed by a blank line and then the URLs of any link data the crawler
    /// reports.
    /// </summary>
    private void InitialiseDocumentLinksList()
    {
      FixedBorderTextEditor page = (FixedBorderTextEditor)tabList.TabListPages[5].Controls[0];

      if (!string.IsNullOrEmpty(_fileType))
      {
        RegisterDocumentCrawlers();

        if (_documentCrawlerRegistry.TryGetValue(_fileType, out IDocumentCrawler documentCrawler))
        {
          // The crawler's settings take this resource's address before links are searched.
          _crawler.Settings.Uri = _uri.OriginalString;

          using (Stream stream = new MemoryStream(_data))
          {
            StringBuilder builder = new StringBuilder();
            IEnumerable<LinkData> links;

            foreach (UriInfo link in documentCrawler.FindLinks(stream, _uri, out links))
            {
              builder.AppendLine(link.Uri.OriginalString);
            }

            if (links != null)
            {
              builder.AppendLine();
              foreach (LinkData linkData in links)
              {
                builder.AppendLine(linkData.Url);
              }
            }

            // With no URIs and a null link list the builder stays empty, so the placeholder text
            // is shown.
            page.Text = builder.Length > 0
              ? builder.ToString()
              : "No links have been scanned from this content";
          }
        }
        else
        {
          page.Text = $"No crawler is registered to handle content type {_fileType}";
        }
      }
      else
      {
        page.Text = "No content type is available for this content";
      }
    }

    private void Load(int index)
    {
      // Runs only for a stale tab. It clears the flag first so the next selection skips the
      // rebuild.
      if (_loaded[index])
      {
        _loaded[index] = false;

        switch ((TabKind)index)
        {
          case TabKind.Source:
            LoadText();
            break;

          case TabKind.File:
            LoadHex();
            break;

          case TabKind.Links:
            InitialiseDocumentLinksList();
            break;
          case TabKind.Cookies:
            ((CookieListView)tabList.TabListPages[index].Controls[0]).Bind(_responseCookies);
            break;

          case TabKind.RequestHeaders:
            ((HttpHeaderListView)tabList.TabListPages[index].Controls[0]).Bind(_requestHeaders);
            break;

          case TabKind.ResponseHeaders:
            ((HttpHeaderListView)tabList.TabListPages[index].Controls[0]).Bind(_responseHeaders);
            break;

          // Unknown indices are ignored and their flag stays cleared.
          default:
            return;
        }
      }
    }

    /// <summary>
    /// Writes the body to the temp file, replacing earlier content, and hands its path to the file
    /// view. A null or empty body passes a null path instead.
    /// </summary>
    private void LoadHex()
    {
      LinkViewPanel binaryEditor = (LinkViewPanel)tabList.TabListPages[1].Controls[0];

      if (_data != null && _data.Length > 0)
      {
        if (_tempFile is null)
        {
          _tempFile = new TempFile();
        }

        File.WriteAllBytes(_tempFile.FileName, _data);

        binaryEditor.ShowContent(_fileType, _tempFile.FileName);
      }
      else
      {
        binaryEditor.ShowContent(_fileType, null);
      }
    }

    private void LoadText()
    {
      // Picks a lexer from the MIME type's default extension, or Plain when there is no type. The
      // body is decoded with the known encoding, falling back to UTF-8.
      FixedBorderTextEditor textEditor = (FixedBorderTextEditor)tabList.TabListPages[0].Controls[0];

      textEditor.SetLexer(!string.IsNullOrEmpty(_fileType) ? MimeHelpers.GetDefaultExtension(_fileType) : "Plain");
      textEditor.Text = _data != null && _data.Length > 0
        ? (_encoding ?? Encoding.UTF8).GetString(_data)
        : string.Empty;
    }

    /// <summary>
    /// Marks every tab stale, then reloads the selected one at once. Other tabs rebuild when they
    /// are next selected.
    /// </summary>
    private void UnInitialise()
    {
      for (int i = 0; i < _loaded.Length; i++)
      {
        _loaded[i] = true;
      }

      SelectTab(tabList.SelectedIndex);
    }

    /// <summary>
    /// Values are tab page indices, in the order the pages are added to tabList.
    /// </summary>
    private enum TabKind
    {
      Source,
      File,
      Cookies,
      RequestHeaders,
      ResponseHeaders,
      Links
    }

    /// <summary>
    /// Designer layout. Adding the pages in this order fixes the indices that TabKind and the
    /// hard-coded page numbers 0, 1 and 5 rely on.
    /// </summary>
    private void InitializeComponent()
    {
      this.tabList = new Cyotek.Windows.Forms.TabList();
      this.tabPageSource = new Cyotek.Windows.Forms.TabListPage();
      this.tabPageFile = new Cyotek.Windows.Forms.TabListPage();
      this.tabPageResponseCookies = new Cyotek.Windows.Forms.TabListPage();
      this.tabPageRequestHeaders = new Cyotek.Windows.Forms.TabListPage();
      this.tabPageResponseHeaders = new Cyotek.Windows.Forms.TabListPage();
      this.tabPageLinks = new Cyotek.Windows.Forms.TabListPage();
      this.tabList.SuspendLayout();
      this.SuspendLayout();
      //
      // tabList
      //
      this.tabList.Controls.Add(this.tabPageSource);
      this.tabList.Controls.Add(this.tabPageFile);
      this.tabList.Controls.Add(this.tabPageResponseCookies);
      this.tabList.Controls.Add(this.tabPageRequestHeaders);
      this.tabList.Controls.Add(this.tabPageResponseHeaders);
      this.tabList.Controls.Add(this.tabPageLinks);
      this.tabList.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tabList.Location = new System.Drawing.Point(0, 0);
      this.tabList.Name = "tabList";
      this.tabList.Size = new System.Drawing.Size(291, 312);
      this.tabList.TabIndex = 1;
      this.tabList.SelectedIndexChanged += new System.EventHandler(this.OnTabPageSelected);
      this.tabList.Selecting += new System.EventHandler<Cyotek.Windows.Forms.TabListCancelEventArgs>(this.OnTabListPageSelecting);
      //
      // tabPageSource
      //
      this.tabPageSource.Name = "tabPageSource";
      this.tabPageSource.Size = new System.Drawing.Size(133, 304);
      this.tabPageSource.Text = "Source";
      //
      // tabPageFile
      //
      this.tabPageFile.Name = "tabPageFile";
      this.tabPageFile.Padding = new System.Windows.Forms.Padding(9);
      this.tabPageFile.Size = new System.Drawing.Size(133, 304);
      this.tabPageFile.Text = "file";
      //
      // tabPageResponseCookies
      //
      this.tabPageResponseCookies.Name = "tabPageResponseCookies";
      this.tabPageResponseCookies.Size = new System.Drawing.Size(133, 304);
      this.tabPageResponseCookies.Text = "Response Cookies";
      //
      // tabPageRequestHeaders
      //
      this.tabPageRequestHeaders.Name = "tabPageRequestHeaders";
      this.tabPageRequestHeaders.Size = new System.Drawing.Size(133, 304);
      this.tabPageRequestHeaders.Text = "Request Headers";
      //
      // tabPageResponseHeaders
      //
      this.tabPageResponseHeaders.Name = "tabPageResponseHeaders";
      this.tabPageResponseHeaders.Size = new System.Drawing.Size(133, 304);
      this.tabPageResponseHeaders.Text = "Response Headers";
      //
      // tabPageLinks
      //
      this.tabPageLinks.Name = "tabPageLinks";
      this.tabPageLinks.Size = new System.Drawing.Size(133, 304);
      this.tabPageLinks.Text = "Links";
      //
      // HtmlContentViewer
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tabList);
      this.Name = "HtmlContentViewer";
      this.Size = new System.Drawing.Size(291, 312);
      this.tabList.ResumeLayout(false);
      this.ResumeLayout(false);
    }
    #endregion Methods
  }
}
