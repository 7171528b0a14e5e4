/*
 * Holds HtmlNode items from node selection with standard Collection behaviour.
 */
using System.Collections.ObjectModel;

namespace Cyotek.Web.Crawler.Dom
{
  public class HtmlNodeList : Collection<HtmlNode> 
  {
    #region Constructors

    public HtmlNodeList()
    {
    }

    #endregion
  }
}
