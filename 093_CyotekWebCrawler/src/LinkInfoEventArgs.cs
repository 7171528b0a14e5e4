/*
 * Event data that carries one LinkInfo.
 */
using System;

namespace Cyotek.Web.Crawler
{
  public class LinkInfoEventArgs : EventArgs
  {
    # region Fields

    private LinkInfo _linkInfo;

    #endregion

    # region Constructors

    public LinkInfoEventArgs(LinkInfo linkInfo)
    {
      this.LinkInfo = linkInfo;
    }

    /// <summary>
    /// Lets subclasses build the args first and set LinkInfo later through the protected setter.
    /// </summary>
    protected LinkInfoEventArgs()
    {
    }

    #endregion

    #region Properties

    public LinkInfo LinkInfo
    {
      get { return this._linkInfo; }
      protected set { this._linkInfo = value; }
    }

    #endregion
  }
}
