/*
 * Crawls a site to check its links rather than copy it, recording each link's HTTP status and
 * counting errors, not-found responses, redirects and skipped links. OnAnalyzing resets the counts
 * and parses the start address. For each processed URI, OnProcessed calls FetchStatus, which uses
 * the link's host relationship to the start address to decide whether to send its own request
 * through DoRequest. The result is stored on the link and raised through LinkProcessed. The
 * subscription made in the constructor is disposed and cleared once analysis ends.
 */
namespace Cyotek.WebCopy.LinkChecker
{
	internal sealed class LinkCheckCrawler : Cyotek.Web.Crawler.WebCrawler
	{
		#region Fields

		/// <summary>
		/// Key in the base class's Events list under which LinkProcessed handlers are stored.
		/// </summary>
		private static readonly object _evtLinkProcessed = new object();

		private System.Uri _uri;

		private bool _allowSubdomains;

		private bool _fallBackToGet;

		private int _errorCount;

		private int _externalErrorCount;

		private bool _includeChildHosts;

		private bool _includeParentHosts;

		private bool _checkExternalResources;

		private int _notFoundCount;

		private int _skippedCount;

		private int _redirectCount;

		private Cyotek.WebCopy.Client.CrawlerSubscription _subscription;

		#endregion

		#region Constructors

		public LinkCheckCrawler(System.Uri uri)
		{
			// Redirects are not followed and headers are saved, so each link keeps its own status
			// and headers; HTML and CSS documents are parsed for more links.
			this.Settings = new Cyotek.Web.Crawler.WebCrawlerProject
			{
				Uri = Cyotek.Web.Crawler.UriHelpers.ToRawString(uri),
				SaveHeaders = true,
				FollowRedirects = Cyotek.Web.Crawler.FollowModes.None,
				CrawlMode = Cyotek.Web.Crawler.CrawlMode.Domain
			};
			this.DocumentCrawlers.Register("text/html", typeof(Cyotek.Web.Crawler.DocumentCrawlers.AdvancedHtmlLinkCrawler));
			this.DocumentCrawlers.Register("text/css", typeof(Cyotek.Web.Crawler.DocumentCrawlers.CssLinkCrawler));
			this.AcceptAllContentTypes = true;
			// Child hosts, parent hosts and external resources are checked unless a caller turns
			// them off.
			this._includeChildHosts = true;
			this._includeParentHosts = true;
			this._checkExternalResources = true;
			this._subscription = new Cyotek.WebCopy.Client.CrawlerSubscription(this);
		}

		#endregion

		#region Events

		public event System.EventHandler<LinkEventArgs> LinkProcessed
		{
			add => this.Events.AddHandler(_evtLinkProcessed, value);
			remove => this.Events.RemoveHandler(_evtLinkProcessed, value);
		}
		#endregion

		#region Properties

		public bool AllowSubdomains
		{
			get => this._allowSubdomains;
			set => this._allowSubdomains = value;
		}

		public bool FallBackToGet
		{
			get => this._fallBackToGet;
			set => this._fallBackToGet = value;
		}

		public int ErrorCount => this._errorCount;

		public int ExternalErrorCount => this._externalErrorCount;

		public bool IncludeChildHosts
		{
			get => this._includeChildHosts;
			set => this._includeChildHosts = value;
		}

		public bool IncludeParentHosts
		{
			get => this._includeParentHosts;
			set => this._includeParentHosts = value;
		}

		public bool CheckExternalResources
		{
			get => this._checkExternalResources;
			set => this._checkExternalResources = value;
		}

		public int NotFoundCount => this._notFoundCount;

		public int SkippedCount => this._skippedCount;

		public int RedirectCount => this._redirectCount;
		#endregion

		#region Methods

		protected override void OnAnalyzed(System.EventArgs e)
		{
			base.OnAnalyzed(e);

			this._subscription.Dispose();
			this._subscription = null;
		}

		protected override void OnAnalyzing(System.EventArgs e)
		{
			// Set before base.OnAnalyzing so FetchStatus can compare every processed URI against
			// the start address; the counts are reset so each run starts from zero.
			this._uri = Cyotek.Web.Crawler.UriHelpers.CreateUri(this.Settings.Uri);

			this._redirectCount = 0;
			this._errorCount = 0;
			this._externalErrorCount = 0;
			this._notFoundCount = 0;
			this._skippedCount = 0;

			base.OnAnalyzing(e);
		}

		protected override void OnProcessed(Cyotek.Web.Crawler.UriEventArgs e)
		{
			Cyotek.Web.Crawler.LinkInfo document;
			Cyotek.Web.Crawler.LinkInfo link;

			// The status is written into this URI's LinkMap entry, so the entry must already exist
			// there.
			document = this.Settings.LinkMap[e.Uri];
			link = document;

			if (Cyotek.Web.Crawler.UriHelpers.IsHttpOrHttps(link.Uri))
			{
				document.HttpStatus = this.FetchStatus(e);

				if (Cyotek.Net.Http.HttpClient.IsClientErrorResponse(link.HttpStatus) || Cyotek.Net.Http.HttpClient.IsServerErrorResponse(link.HttpStatus))
				{
					++this._errorCount;
				}

				if (link.HttpStatus == System.Net.HttpStatusCode.NotFound)
				{
					++this._notFoundCount;
				}

				if (Cyotek.Net.Http.HttpClient.IsRedirectResponse(link.HttpStatus))
				{
					++this._redirectCount;
				}

				if (link.IsExternal)
				{
					++this._externalErrorCount;
				}
			}
			else
			{
				// Links that are not HTTP or HTTPS get no request and are only counted as skipped.
				++this._skippedCount;
			}

			// Handlers see the link after its status has been set and before the base class goes
			// on.
			this.OnLinkProcessed(new LinkEventArgs(link));

			base.OnProcessed(e);
		}

		/// <summary>
		/// A failed URI counts as an error and is marked handled so the crawl continues.
		/// </summary>
		protected override void OnUriException(Cyotek.Net.Http.UriExceptionEventArgs e)
		{
			++this._errorCount;
			e.ExceptionHandled = true;
			base.OnUriException(e);
		}

		/// <summary>
		/// Sends a GET or HEAD, copies the response onto the URI's LinkMap entry and returns its
		/// status. Any failure, including an unsupported method, is caught and returned as 0, which
		/// is not a named HttpStatusCode value.
		/// </summary>
		private System.Net.HttpStatusCode DoRequest(System.Uri uri, string method)
		{
			Cyotek.Web.Crawler.LinkInfo linkInfo;
			System.Net.HttpStatusCode result;

			linkInfo = this.Settings.LinkMap[uri];

			try
			{
				Cyotek.Net.Http.IHttpResponse response;

				if (method == "GET")
				{
					response = this.Client.Get(uri);
				}
				else if (method == "HEAD")
				{
					response = this.Client.Head(uri);
				}
				else
				{
					throw new System.ArgumentException($"{method} is not supported.", nameof(method));
				}

				response.Close();

				result = response.StatusCode;
				linkInfo.CopyFrom(response);
			}
			catch
			{
				result = 0;
			}

			return result;
		}

		private System.Net.HttpStatusCode FetchStatus(Cyotek.Web.Crawler.UriEventArgs e)
		{
			System.Net.HttpStatusCode result;
			bool handleRequest;
			Cyotek.Web.Crawler.HostRelationship relationship;

			// When the relationship rules out a request of its own, the status the crawler already
			// recorded in e is returned instead.
			relationship = Cyotek.Web.Crawler.UriHelpers.RelationshipTo(e.Uri, this._uri);

			switch (relationship)
			{
				case Cyotek.Web.Crawler.HostRelationship.None:
					handleRequest = !this._allowSubdomains;
					break;
				case Cyotek.Web.Crawler.HostRelationship.Same:
					handleRequest = true;
					break;
				case Cyotek.Web.Crawler.HostRelationship.Child:
					handleRequest = this._includeChildHosts;
					break;
				case Cyotek.Web.Crawler.HostRelationship.Sibling:
					handleRequest = this._checkExternalResources;
					break;
				case Cyotek.Web.Crawler.HostRelationship.Parent:
					handleRequest = this._includeParentHosts;
					break;
				default:
					handleRequest = false;
					break;
			}

			if (handleRequest)
			{
				result = this.DoRequest(e.Uri, "GET");

				if (result == System.Net.HttpStatusCode.MethodNotAllowed)
				{
					if (!this._fallBackToGet)
					{
						result = this.DoRequest(e.Uri, "HEAD");
					}
					else
					{
						++this._errorCount;
					}
				}
			}
			else
			{
				result = e.StatusCode;
			}

			return result;
		}

		private void OnLinkProcessed(LinkEventArgs e)
		{
			System.EventHandler<LinkEventArgs> handler;

			// Handlers are looked up by key on each call; with none registered nothing is raised.
			handler = (System.EventHandler<LinkEventArgs>) this.Events[_evtLinkProcessed];

			if (handler != null)
			{
				handler(this, e);
			}
		}
		#endregion
	}
}
