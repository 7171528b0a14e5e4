/*
 * Exception that can carry the Page it concerns, alongside the usual message and inner exception.
 */
using System;
using Cyotek.Net.Http;

namespace Cyotek.Web.Crawler
{
  public class PageException : Exception
  {
    #region Fields

    private Page _page;

    #endregion

    #region Constructors

    public PageException()
    {
    }

    public PageException(string message)
      : base(message)
    {
    }

    /// <summary>
    /// Leaves the message at the base Exception default, so only the Page identifies the failure.
    /// </summary>
    public PageException(Page page)
    {
      this.Page = page;
    }

    public PageException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    public PageException(Page page, string message)
      : base(message)
    {
      this.Page = page;
    }

    public PageException(Page page, string message, Exception innerException)
      : base(message, innerException)
    {
      this.Page = page;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Null when built by a constructor without a page; the protected setter means only
    /// constructors or subclasses assign it.
    /// </summary>
    public Page Page
    {
      get { return _page; }
      protected set { _page = value; }
    }

    #endregion
  }
}
