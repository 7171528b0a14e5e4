/*
 * Carries a CrawlerTreeNode with an event; the public constructor sets it, while the protected
 * parameterless constructor and protected setter let derived argument types assign the node
 * afterwards.
 */
using System;

namespace Cyotek.Web.Crawler.Ui
{
  public class CrawlerTreeNodeEventArgs : EventArgs
  {
    #region Fields

    private CrawlerTreeNode _node;

    #endregion Fields

    #region Constructors

    public CrawlerTreeNodeEventArgs(CrawlerTreeNode node) : this()
    {
      _node = node;
    }

    #endregion Constructors

    #region Protected Constructors

    protected CrawlerTreeNodeEventArgs()
    {
    }

    #endregion Protected Constructors

    #region Properties

    public CrawlerTreeNode Node
    {
      get
      {
        return _node;
      }

      protected set
      {
        _node = value;
      }
    }

    #endregion Properties
  }
}
