using System;
using Cyotek.Web.Crawler;

namespace Cyotek.Net.Http
{
  /// <summary>
  /// Event data for an error raised while an address was fetched or processed.
  /// </summary>
  public class UriExceptionEventArgs : UriEventArgs
  {
    #region Constructors

    public UriExceptionEventArgs(Exception exception, Uri uri)
      : base(uri)
    {
      this.Exception = exception;
    }

    #endregion

    #region Properties

    public Exception Exception { get; }

    public bool ExceptionHandled { get; set; }

    #endregion
  }
}
