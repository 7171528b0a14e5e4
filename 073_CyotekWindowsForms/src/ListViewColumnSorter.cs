/*
 * Orders ListViewItem objects by the text of one sub-item column, using a pluggable string
 * comparer and reversing the result for descending order. SortColumn and SortOrder are plain
 * settable state read on every comparison. Changing them and then re-sorting the list view changes
 * the ordering.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  public sealed class ListViewColumnSorter : IComparer
  {
    #region  Fields

    private readonly IComparer _comparer;

    private SortOrder _sortOrder;

    private int _sortColumn;

    #endregion

    #region  Constructors

    public ListViewColumnSorter()
      : this(StringLogicalComparer.Default)
    {
    }

    public ListViewColumnSorter(IComparer comparer)
    {
      if (comparer == null)
      {
        throw new ArgumentNullException(nameof(comparer));
      }

      // The column starts at -1, so until one is chosen every item yields empty text and all items
      // compare equal.
      _sortColumn = -1;
      _comparer = comparer;
    }

    #endregion

    #region  Interface Implementations

    int IComparer.Compare(object x, object y)
    {
      int result;
      ListViewItem xItem;
      ListViewItem yItem;
      bool containsX;
      ListViewItem.ListViewSubItem xSubItem;
      ListViewItem.ListViewSubItem ySubItem;
      string xText;
      string yText;
      bool containsY;

      xItem = (ListViewItem)x;
      yItem = (ListViewItem)y;

      containsX = NumericExtensions.Between(_sortColumn, 0, xItem.SubItems.Count - 1);
      containsY = NumericExtensions.Between(_sortColumn, 0, yItem.SubItems.Count - 1);

      xSubItem = containsX ? xItem.SubItems[_sortColumn] : null;
      ySubItem = containsY ? yItem.SubItems[_sortColumn] : null;

      // An item without a sub-item at the sort column compares as an empty string instead of
      // failing.
      xText = xSubItem != null ? xSubItem.Text : string.Empty;
      yText = ySubItem != null ? ySubItem.Text : string.Empty;

      switch (_sortOrder)
      {
        // Both Ascending and None use the comparer's result unchanged; only Descending negates it.
        default:
          result = _comparer.Compare(xText, yText);
          break;

        case SortOrder.Descending:
          result = -_comparer.Compare(xText, yText);
          break;
      }

      return result;
    }

    #endregion

    #region  Properties

    public int SortColumn
    {
      get => _sortColumn;

      set
      {
        _sortColumn = value;
      }
    }

    public SortOrder SortOrder
    {
      get => _sortOrder;

      set
      {
        _sortOrder = value;
      }
    }

    #endregion
  }
}
