/*
 * Holds the settings for one filter: the text to match, the match test (FilterType), whether case
 * is ignored, the column data type used for ordered comparisons, and an index.
 * FilterExpression.IsMatch reads every property except Index.
 */
using System;

namespace Cyotek.Windows.Forms
{
  public class FilterData
  {
    #region Instance Fields

    private ColumnDataType _dataType;

    private string _filter;

    private FilterType _filterType;

    private bool _ignoreCase;

    private int _index;

    #endregion Instance Fields

    #region Public Constructors

    public FilterData()
    {
      // A new filter is a case-insensitive Contains test, so setting only Filter gives a substring
      // search. DataType keeps its default, and that default decides how ordered tests compare.
      this.IgnoreCase = true;
      this.FilterType = FilterType.Contains;
    }

    #endregion Public Constructors

    #region Public Properties

    public ColumnDataType DataType
    {
      get
      {
        return _dataType;
      }  // get

      set
      {
        _dataType = value;
      }  // set
    }  // property DataType

    public string Filter
    {
      get
      {
        return _filter;
      }  // get

      set
      {
        _filter = value;
      }  // set
    }  // property Filter

    public FilterType FilterType
    {
      get
      {
        return _filterType;
      }  // get

      set
      {
        _filterType = value;
      }  // set
    }  // property FilterType

    public bool IgnoreCase
    {
      get
      {
        return _ignoreCase;
      }  // get

      set
      {
        _ignoreCase = value;
      }  // set
    }  // property IgnoreCase

    public int Index
    {
      get
      {
        return _index;
      }  // get

      set
      {
        _index = value;
      }  // set
    }  // property Index

    #endregion Public Properties
  }  // class FilterData
}
