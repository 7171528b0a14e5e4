/*
 * Sorts links by the text shown for a column, passing the column to the base comparer as its
 * index.
 */
using System.Collections.Generic;
using Cyotek.Collections;

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>
  /// Sorts links by the text a column shows for them.
  /// </summary>
  internal sealed class LinkInfoSorter : ColumnComparer<LinkInfo>
  {
    #region Constructors

    public LinkInfoSorter(IList<LinkInfo> items, LinkInfoListViewColumn column, SortOrder order)
      : base(items, (int)column, order)
    {
    }

    #endregion

    #region Methods

    protected override Pair<string, string> GetStringRange(LinkInfo x, LinkInfo y, int index)
    {
      // The index is cast back to the column, and the text of both links for that column is
      // returned as a pair.
      return new Pair<string, string>(LinkInfoTextSupport.GetValue(x, (LinkInfoListViewColumn)index), LinkInfoTextSupport.GetValue(y, (LinkInfoListViewColumn)index));
    }

    #endregion
  }
}
