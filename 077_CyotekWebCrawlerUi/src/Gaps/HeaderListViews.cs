/*
 * Supplies two list views over ListViewBase, one for HTTP headers and one for cookies. Each column
 * stores its enum value in Tag. The overrides read that Tag back to pick the text of a cell and,
 * for cookies, the comparer used when sorting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Cyotek.Collections;
using Cyotek.Net.Http;
using SortOrder = Cyotek.Collections.SortOrder;

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>Lists HTTP headers (name and value).</summary>
  public class HttpHeaderListView : ListViewBase<HttpHeader>
  {
    #region Constructors

    public HttpHeaderListView()
    {
      this.ListView.Columns.Add(new ColumnHeader { Text = nameof(HttpHeaderListViewColumn.Name), Tag = HttpHeaderListViewColumn.Name, Width = 160 });
      this.ListView.Columns.Add(new ColumnHeader { Text = nameof(HttpHeaderListViewColumn.Value), Tag = HttpHeaderListViewColumn.Value, Width = 320 });
    }

    #endregion

    #region Methods

    protected override ListViewItem CreateDisplayItem(HttpHeader item)
    {
      return new ListViewItem(new[] { item.Name, item.Value });
    }

    protected override string GetColumnText(HttpHeader item, ColumnHeader columnHeader)
    {
      // Any column that is not Name shows the value.
      return (HttpHeaderListViewColumn)columnHeader.Tag == HttpHeaderListViewColumn.Name ? item.Name : item.Value;
    }

    protected override IComparer<int> GetComparer(int column, SortOrder order)
    {
      // The same comparer is returned for every column and order.
      return Comparer<int>.Default;
    }

    #endregion
  }

  /// <summary>Lists the cookies of a response.</summary>
  public class CookieListView : ListViewBase<Cookie>
  {
    #region Constructors

    public CookieListView()
    {
      // Seven of the cookie columns are shown, in this order; Port, Comment and Version are not.
      foreach (CookieListViewColumn column in new[] { CookieListViewColumn.Name, CookieListViewColumn.Value, CookieListViewColumn.Domain, CookieListViewColumn.Path, CookieListViewColumn.Expires, CookieListViewColumn.Secure, CookieListViewColumn.HttpOnly })
      {
        this.ListView.Columns.Add(new ColumnHeader { Text = column.ToString(), Tag = column, Width = 100 });
      }
    }

    #endregion

    #region Methods

    public void Bind(CookieCollection cookies)
    {
      // A null collection binds an empty list.
      this.Bind(cookies?.Cast<Cookie>().ToList() ?? new List<Cookie>());
    }

    /// <summary>Lists the cookies the crawler holds for the project's address (none before a crawl).</summary>
    public void Bind(WebCrawler crawler)
    {
      Uri uri;

      // The address is built only when the crawler, its cookies and its settings exist; otherwise
      // uri stays null and an empty list is bound.
      uri = crawler?.Cookies != null && crawler.Settings != null ? UriHelpers.SafeCreateHttpUri(crawler.Settings.Uri) : null;

      this.Bind(uri != null ? crawler.Cookies.GetCookies(uri) : null);
    }

    protected override ListViewItem CreateDisplayItem(Cookie item)
    {
      ListViewItem result;

      result = new ListViewItem(item.Name);

      // The first cell is the name, so Name is expected as the first column; the remaining cells
      // follow column order from index 1.
      for (int i = 1; i < this.ListView.Columns.Count; i++)
      {
        result.SubItems.Add(this.GetColumnText(item, this.ListView.Columns[i]));
      }

      return result;
    }

    protected override string GetColumnText(Cookie item, ColumnHeader columnHeader)
    {
      switch ((CookieListViewColumn)columnHeader.Tag)
      {
        case CookieListViewColumn.Name:
          return item.Name;
        case CookieListViewColumn.Value:
          return item.Value;
        case CookieListViewColumn.Domain:
          return item.Domain;
        case CookieListViewColumn.Path:
          return item.Path;
        case CookieListViewColumn.Expires:
          // DateTime.MinValue, the Cookie default when no expiry is set, shows as an empty cell.
          return item.Expires == System.DateTime.MinValue ? string.Empty : item.Expires.ToString();
        case CookieListViewColumn.Secure:
          return item.Secure.ToString();
        // HttpOnly and any other column fall through here.
        default:
          return item.HttpOnly.ToString();
      }
    }

    protected override IComparer<int> GetComparer(int column, SortOrder order)
    {
      // The comparer is built from the Items list and the sorted column's Tag.
      return new CookieComparer(this.Items, (CookieListViewColumn)this.ListView.Columns[column].Tag, order);
    }

    #endregion
  }
}
