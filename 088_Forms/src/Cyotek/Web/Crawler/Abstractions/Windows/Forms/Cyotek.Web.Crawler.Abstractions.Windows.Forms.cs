using System;

namespace Cyotek.Web.Crawler.Abstractions.Windows.Forms
{
    /// <summary>
    /// An <see cref="EventArgs"/> that contains a <see cref="Uri"/> value.
    /// </summary>
    public class EmbeddedWebBrowserUriEventArgs : EventArgs
    {
        #region Fields

        /// <summary>
        /// Readonly so the address cannot change after construction; every listener handed the same
        /// args sees the same address.
        /// </summary>
        private readonly Uri _uri;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="EmbeddedWebBrowserUriEventArgs"/> class.
        /// </summary>
        /// <param name="uri">The URI.</param>
        public EmbeddedWebBrowserUriEventArgs(Uri uri)
        {
            // No null check is made, so a null address is stored and returned as is.
            _uri = uri;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the URI.
        /// </summary>
        /// <value>
        /// The URI.
        /// </value>
        public Uri Uri
        {
            get { return _uri; }
        }

        #endregion
    }
}
