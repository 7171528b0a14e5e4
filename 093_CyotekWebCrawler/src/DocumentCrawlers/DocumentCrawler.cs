using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Text;
using static Cyotek.Web.Crawler.CrawlerRegistry;

namespace Cyotek.Web.Crawler.DocumentCrawlers
{
  /// <summary>
  /// Provides a common base for implementing a <see cref="WebCrawler"/> document crawler.
  /// </summary>
  public abstract class DocumentCrawler : IDocumentCrawler, IDisposable
  {
    #region Fields

    private WebCrawler _crawler;

    private bool _isDisposed;

    private Registry _registry;

    #endregion

    #region Constructors

    /// <summary>
    /// Finalizes an instance of the <see cref="DocumentCrawler"/> class.
    /// </summary>
    ~DocumentCrawler()
    {
      // Runs only when Dispose was never called, since Dispose suppresses finalization. Pass false
      // so overrides do not touch other managed objects, which may already be finalized.
      this.Dispose(false);
    }

    #endregion

    #region Protected Properties

    /// <summary>
    /// Gets a value indicating whether this instance is disposed.
    /// </summary>
    /// <value><c>true</c> if this instance is disposed; otherwise, <c>false</c>.</value>
    [Browsable(false)]
    public bool IsDisposed
    {
      get { return _isDisposed; }
    }

    protected Registry Registry
    {
      get { return _registry; }
      set { _registry = value; }
    }

    #endregion

    #region Instance Properties

    /// <summary>
    /// Gets the crawler.
    /// </summary>
    /// <value>The crawler.</value>
    protected WebCrawler Crawler
    {
      get { return _crawler; }
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="DocumentCrawler" /> and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected virtual void Dispose(bool disposing)
    {
      // Only sets the flag and frees nothing. Overrides that free their own resources should call
      // this base method so that IsDisposed reports true afterwards.
      _isDisposed = true;
    }

    /// <summary>
    /// Finds links in the specified document.
    /// </summary>
    /// <param name="stream">The stream containing the document.</param>
    /// <param name="documentUri">The URI of the document.</param>
    /// <param name="suspectItems">Returns any suspect items found in the document.</param>
    /// <returns>The links found in the document.</returns>
    protected abstract IEnumerable<UriInfo> FindLinks(Stream stream, Uri documentUri, out IEnumerable<LinkData> suspectItems);

    /// <summary>
    /// Gets the encoding to be used to read the input. If the open crawler does not specify an encoding, <see cref="Encoding.UTF8"/>
    /// will be assumed.
    /// </summary>
    /// <param name="uri">The URI of the document being read.</param>
    /// <returns>An instance of <see cref="Encoding"/>.</returns>
    protected Encoding GetEncoding(Uri uri)
    {
      LinkInfo link;

      // Falls back to UTF-8 when the address has no entry in the crawler's link map. Throws if
      // called before Initialize, because the crawler field is still null then.
      return _crawler.Settings.LinkMap.TryGetValue(uri, out link) ? link.GetEncoding() : Encoding.UTF8;
    }

    /// <summary>
    /// Remaps links in the specified local file.
    /// </summary>
    /// <param name="localFileName">Name of the local file.</param>
    /// <param name="documentUri">The URI of the document.</param>
    protected abstract void RemapLinks(string localFileName, Uri documentUri);

    #endregion

    #region IDisposable Members

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    public void Dispose()
    {
      this.Dispose(true);
      // Dispose(true) must run before finalization is suppressed, so that if it throws, the
      // finalizer can still run later.
      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Initializes this instance.
    /// </summary>
    /// <param name="crawler">The crawler.</param>
    /// <param name="crawlerRegistry">The crawler registry.</param>
    public virtual void Initialize(WebCrawler crawler, Registry crawlerRegistry)
    {
      // Until this runs, Crawler and Registry are null, so any member that reads them depends on
      // Initialize having been called first.
      _crawler = crawler;
      this.Registry = crawlerRegistry;
    }

    /// <summary>
    /// Explicit interface members route outside callers to the protected abstract methods, so those
    /// methods stay hidden from the public surface of derived types.
    /// </summary>
    IEnumerable<UriInfo> IDocumentCrawler.FindLinks(Stream stream, Uri documentUri)
    {
      IEnumerable<LinkData> suspectItems;

      // Callers that do not ask for suspect items still go through the same abstract overload, so
      // derived classes implement link finding only once; the suspect list is simply discarded.
      return this.FindLinks(stream, documentUri, out suspectItems);
    }

    IEnumerable<UriInfo> IDocumentCrawler.FindLinks(Stream stream, Uri documentUri, out IEnumerable<LinkData> suspectItems)
    {
      return this.FindLinks(stream, documentUri, out suspectItems);
    }

    void IDocumentCrawler.RemapLinks(string localFileName, Uri documentUri)
    {
      this.RemapLinks(localFileName, documentUri);
    }

    #endregion
  }
}
