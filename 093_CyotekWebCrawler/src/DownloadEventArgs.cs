using System.Net;
using Cyotek.Net.Http;
using System;

namespace Cyotek.Web.Crawler
{
    /// <summary>
    /// Encapsulates details for an event about a downloaded item.
    /// </summary>
    public class DownloadEventArgs : UriEventArgs
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadEventArgs"/> class.
        /// </summary>
        /// <param name="uri">The URI associated with this instance.</param>
        public DownloadEventArgs(Uri uri)
            : this(uri, 0, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadEventArgs"/> class.
        /// </summary>
        /// <param name="uri">The URI associated with this instance.</param>
        /// <param name="httpStatusCode">The HTTP status code returned from the download operation.</param>
        /// <param name="httpStatusDescription">The HTTP status description returned from the download operation.</param>
        public DownloadEventArgs(Uri uri, HttpStatusCode httpStatusCode, string httpStatusDescription)
            : base(uri, httpStatusCode, httpStatusDescription)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DownloadEventArgs"/> class.
        /// </summary>
        protected DownloadEventArgs()
        {
        }

        #endregion
    }
}
