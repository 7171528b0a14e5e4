namespace Cyotek.WebCopy.LinkChecker
{
  using System;
  using Cyotek.Web.Crawler;

  /// <summary>
  /// Event arguments for the <see cref="LinkCrawler.LinkChecked"/> event.
  /// </summary>
  internal sealed class LinkCheckedEventArgs : EventArgs
  {
    #region Fields

    /// <summary>
    /// Set once by the constructor; the private setter keeps handlers from swapping the link that
    /// was reported.
    /// </summary>
    private LinkInfo _link;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="LinkCheckedEventArgs"/> class.
    /// </summary>
    /// <param name="link">The <see cref="LinkInfo"/> object.</param>
    public LinkCheckedEventArgs(LinkInfo link)
    {
      // No null check is made, so handlers may receive a null link.
      this.LinkInfo = link;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Gets the link information.
    /// </summary>
    public LinkInfo LinkInfo
    {
      get { return this._link; }
      private set { this._link = value; }
    }

    #endregion Properties
  }
}
