/*
 * Pairs an exception with the sitemap provider it concerns. The exception itself is handled by the
 * ExceptionEventArgs base.
 */
using System;

namespace Cyotek.SitemapCreator
{
  public class SitemapProviderExceptionEventArgs : ExceptionEventArgs
  {
    #region Fields

    private ISitemapProvider _provider;

    #endregion  Fields

    #region  Constructors

    public SitemapProviderExceptionEventArgs(ISitemapProvider provider, Exception ex) : base(ex)
    {
      if (provider == null)
      {
        throw new ArgumentNullException("provider");
      }

      this.Provider = provider;
    }

    /// <summary>
    /// Lets derived classes skip the provider, which leaves Provider null.
    /// </summary>
    protected SitemapProviderExceptionEventArgs(Exception ex) : base(ex)
    {
    }

    #endregion

    #region  Properties

    public ISitemapProvider Provider
    {
      get { return _provider; }
      protected set { _provider = value; }
    }

    #endregion
  }
}
