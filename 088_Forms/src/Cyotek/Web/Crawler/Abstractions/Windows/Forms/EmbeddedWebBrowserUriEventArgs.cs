/*
 * Event data carrying a single Uri, set once in the constructor and read-only afterwards.
 */
using System;

namespace Cyotek.Web.Crawler.Abstractions.Windows.Forms;

public sealed class EmbeddedWebBrowserUriEventArgs : EventArgs
{
  #region Constructors

  public EmbeddedWebBrowserUriEventArgs(Uri uri)
  {
    this.Uri = uri;
  }

  #endregion

  #region Properties

  public Uri Uri { get; }

  #endregion
}
