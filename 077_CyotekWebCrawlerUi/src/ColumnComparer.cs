/*
 * Sorts positions in a list of rows by one column, for example to order an index array without
 * moving the rows. Compare(int, int) fetches both rows, asks GetColumnType for the column's
 * TypeCode, and sends them to a string, Int64 or DateTime comparison. Each comparison gets its two
 * values from an overridable Get...Range hook. A subclass must override the hook that matches the
 * type it reports, because the base hooks throw IndexOutOfRangeException.
 */
#region '' Using Directives 

using System;
using System.Collections;
using System.Collections.Generic;

#endregion

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>
  /// Compares indices into _items rather than the rows themselves.
  /// </summary>
  internal abstract class ColumnComparer<T> : IComparer<int>
  {
    #region Fields

    private readonly IList<T> _items;

    /// <summary>
    /// Column index passed unchanged to GetColumnType and every Get...Range hook.
    /// </summary>
    private readonly int _valueIndex;

    private readonly Cyotek.Collections.SortOrder _order;

    #endregion

    #region Constructors

    protected ColumnComparer(IList<T> items, int valueIndex, Cyotek.Collections.SortOrder order)
    {
      this._items = items;
      this._valueIndex = valueIndex;
      this._order = order;
    }

    #endregion

    #region Methods

    protected virtual TypeCode GetColumnType(int index)
    {
      // By default every column is text, so only GetStringRange needs overriding unless another
      // type is reported.
      return TypeCode.String;
    }

    protected virtual Cyotek.Collections.Pair<DateTime, DateTime> GetDateTimeRange(T x, T y, int index)
    {
      throw new IndexOutOfRangeException();
    }

    protected virtual Cyotek.Collections.Pair<long, long> GetInt64Range(T x, T y, int index)
    {
      throw new IndexOutOfRangeException();
    }

    protected virtual Cyotek.Collections.Pair<string, string> GetStringRange(T x, T y, int index)
    {
      throw new IndexOutOfRangeException();
    }

    private int Compare(T x, T y)
    {
      Cyotek.Collections.Pair<DateTime, DateTime> pair;
      pair = this.GetDateTimeRange(x, y, this._valueIndex);

      return pair.Item1.CompareTo(pair.Item2);
    }

    private int CompareNumbers(T x, T y)
    {
      Cyotek.Collections.Pair<long, long> pair;
      pair = this.GetInt64Range(x, y, this._valueIndex);

      return pair.Item1.CompareTo(pair.Item2);
    }

    private int CompareStrings(T x, T y)
    {
      Cyotek.Collections.Pair<string, string> pair;
      pair = this.GetStringRange(x, y, this._valueIndex);

      // Ordinal and case-insensitive, so "abc" and "ABC" compare as 0.
      return String.Compare(pair.Item1, pair.Item2, StringComparison.OrdinalIgnoreCase);
    }

    #endregion

    #region IComparer<int> Members

    public int Compare(int x, int y)
    {
      T row1;
      T row2;
      int compareResult;
      row1 = this._items[x];
      row2 = this._items[y];

      switch (this.GetColumnType(this._valueIndex))
      {
          case TypeCode.String:
            compareResult = this.CompareStrings(row1, row2);
            break;
          // Boolean, Single and Double columns also use GetInt64Range, so the subclass must supply
          // them as long values.
          case TypeCode.Boolean:
          case TypeCode.SByte:
          case TypeCode.Byte:
          case TypeCode.Int16:
          case TypeCode.UInt16:
          case TypeCode.Int32:
          case TypeCode.UInt32:
          case TypeCode.Int64:
          case TypeCode.UInt64:
          case TypeCode.Single:
          case TypeCode.Double:
            compareResult = this.CompareNumbers(row1, row2);
            break;
          case TypeCode.DateTime:
            compareResult = this.Compare(row1, row2);
            break;
          default:
            // Char, Decimal, Object and other unlisted type codes are rejected.
            throw new ArgumentOutOfRangeException();
      }

      if (this._order == Cyotek.Collections.SortOrder.Descending)
      {
        // Reverses ascending order, e.g. a result of 1 becomes -1.
        compareResult = -compareResult;
      }

      return compareResult;
    }

    #endregion
  }
}
