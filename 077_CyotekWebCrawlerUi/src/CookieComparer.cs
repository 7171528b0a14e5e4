/*
 * Supplies column-driven comparison data for sorting cookies in a list. Each cookie list column is
 * mapped to a value kind (string, Int64 or DateTime), and a per-kind method pulls the matching
 * property from two cookies as a pair. The column-to-kind mapping in GetColumnType must agree with
 * the cases handled by each range method, because any column a range method does not list throws
 * ArgumentOutOfRangeException.
 */
using System;
using System.Collections.Generic;
using Cyotek.Collections;

namespace Cyotek.Web.Crawler.Ui
{
  internal sealed class CookieComparer : ColumnComparer<System.Net.Cookie>
  {
    #region Constructors

    /// <summary>
    /// The column enum is passed to the base as its integer value; the overrides below cast it back
    /// to CookieListViewColumn.
    /// </summary>
    public CookieComparer(IList<System.Net.Cookie> items, CookieListViewColumn column, SortOrder sortOrder)
      : base(items, (int)column, sortOrder)
    {
    }

    #endregion

    #region  Properties

    /// <summary>
    /// Secure and HttpOnly are booleans but are grouped with Version as Int64 so they can be
    /// compared as numbers; any column missing from this switch throws rather than falling back to
    /// a default kind.
    /// </summary>
    protected override TypeCode GetColumnType(int column)
    {
      TypeCode result;
      CookieListViewColumn cookieColumn;

      cookieColumn = (CookieListViewColumn)column;

      switch (cookieColumn)
      {
        case CookieListViewColumn.Name:
        case CookieListViewColumn.Domain:
        case CookieListViewColumn.Port:
        case CookieListViewColumn.Path:
        case CookieListViewColumn.Value:
        case CookieListViewColumn.Comment:
          result = TypeCode.String;
          break;
        case CookieListViewColumn.Secure:
        case CookieListViewColumn.HttpOnly:
        case CookieListViewColumn.Version:
          result = TypeCode.Int64;
          break;
        case CookieListViewColumn.Expires:
          result = TypeCode.DateTime;
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }

      return result;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Expires is the only DateTime column, so this is the only case; a column wrongly mapped to
    /// DateTime in GetColumnType would throw here.
    /// </summary>
    protected override Pair<DateTime, DateTime> GetDateTimeRange(System.Net.Cookie item1, System.Net.Cookie item2, int column)
    {
      DateTime x;
      DateTime y;
      CookieListViewColumn cookieColumn = (CookieListViewColumn)column;

      switch (cookieColumn)
      {
        case CookieListViewColumn.Expires:
          x = item1.Expires;
          y = item2.Expires;
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }
      return new Pair<DateTime, DateTime>(x, y);
    }

    /// <summary>
    /// Covers exactly the three columns that GetColumnType maps to Int64; adding a numeric column
    /// requires a case in both places.
    /// </summary>
    protected override Pair<long, long> GetInt64Range(System.Net.Cookie item1, System.Net.Cookie item2, int column)
    {
      long x;
      long y;
      CookieListViewColumn cookieColumn = (CookieListViewColumn)column;

      switch (cookieColumn)
      {
        case CookieListViewColumn.Version:
          x = item1.Version;
          y = item2.Version;
          break;
        case CookieListViewColumn.Secure:
          // A boolean becomes 0 for false and 1 for true, so a non-secure cookie yields 0 against
          // a secure cookie's 1.
          x = item1.Secure ? 1 : 0;
          y = item2.Secure ? 1 : 0;
          break;
        case CookieListViewColumn.HttpOnly:
          x = item1.HttpOnly ? 1 : 0;
          y = item2.HttpOnly ? 1 : 0;
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }

      return new Pair<long, long>(x, y);
    }

    /// <summary>
    /// The values are read straight from the cookies with no null substitution; these six cases
    /// mirror the String group in GetColumnType.
    /// </summary>
    protected override Pair<string, string> GetStringRange(System.Net.Cookie item1, System.Net.Cookie item2, int column)
    {
      string x;
      string y;
      CookieListViewColumn cookieColumn = (CookieListViewColumn)column;

      switch (cookieColumn)
      {
        case CookieListViewColumn.Name:
          x = item1.Name;
          y = item2.Name;
          break;
        case CookieListViewColumn.Value:
          x = item1.Value;
          y = item2.Value;
          break;
        case CookieListViewColumn.Domain:
          x = item1.Domain;
          y = item2.Domain;
          break;
        case CookieListViewColumn.Port:
          x = item1.Port;
          y = item2.Port;
          break;
        case CookieListViewColumn.Path:
          x = item1.Path;
          y = item2.Path;
          break;
        case CookieListViewColumn.Comment:
          x = item1.Comment;
          y = item2.Comment;
          break;
        default:
          throw new ArgumentOutOfRangeException();
      }

      return new Pair<string, string>(x, y);
    }

    #endregion
  }
}
