/*
 * Event data naming a Uri whose handling a handler can veto by setting the inherited Cancel flag,
 * which starts false.
 */
using System;
using System.ComponentModel;

namespace Cyotek.Web.Crawler
{
  public class UriCancelEventArgs : CancelEventArgs
  {
    #region Fields

    private Uri _uri;

    #endregion

    #region Constructors

    public UriCancelEventArgs(Uri uri)
      : this()
    {
      this.Uri = uri;
    }

    #endregion

    #region Protected Constructors

    /// <summary>
    /// Lets subclasses build the args and set Uri themselves.
    /// </summary>
    protected UriCancelEventArgs()
    {
    }

    #endregion

    #region Properties

    public Uri Uri
    {
      get { return _uri; }
      protected set { _uri = value; }
    }

    #endregion
  }
}
