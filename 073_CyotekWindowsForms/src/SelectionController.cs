/*
 * Turns keyboard and mouse input into focus and selection changes on an IScrollHost, which holds
 * the item count, the layout metrics, the focused index and the selected-index list. Each handler
 * works out a target index, moves focus to it, then applies a selection mode chosen from the held
 * modifier keys: single, range from a remembered anchor, or toggle. Targets outside the list are
 * ignored. Range and bulk changes rewrite the selected list between BeginUpdate and EndUpdate,
 * then raise the change event once.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  internal sealed class SelectionController
  {
    #region Constants

    /// <summary>
    /// Means "no item", both from HitTest and from SelectedIndex. Passed to UpdateSelection, it
    /// clears the selection.
    /// </summary>
    private const int INVALID_INDEX = -1;

    #endregion

    #region Fields

    private readonly IScrollHost _iconListBox;

    /// <summary>
    /// Anchor for range selection. Only a Single selection sets it, so repeated Shift moves all
    /// extend from the same item. It starts at 0 until the first Single selection.
    /// </summary>
    private int _selectionStart;

    #endregion

    #region Constructors

    public SelectionController(IScrollHost iconListBox)
    {
      _iconListBox = iconListBox;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Bare movement keys always count. With multi-select, a movement key with exactly Shift or
    /// exactly Control also counts, as does a bare Space. Without multi-select, any modified key is
    /// rejected.
    /// </summary>
    public bool IsNavigationKey(Keys key)
    {
      bool result;

      if (IsMovementKey(key))
      {
        result = true;
      }
      else if (!_iconListBox.MultiSelect)
      {
        result = false;
      }
      else
      {
        Keys modifiers = key & Keys.Modifiers;

        if ((modifiers == Keys.Shift || modifiers == Keys.Control) && IsMovementKey(key & Keys.KeyCode))
        {
          result = true;
        }
        else
        {
          result = key == Keys.Space;
        }
      }

      return result;
    }

    public void HandleKeyDown(KeyEventArgs e)
    {
      int selectionStart = _iconListBox.SelectedIndex;

      // With nothing selected, the first navigation key only selects item 0 and does not move from
      // it.
      if (selectionStart == INVALID_INDEX && IsNavigationKey(e.KeyData))
      {
        _iconListBox.SelectedIndex = 0;
        e.Handled = true;
      }
      else
      {
        // Marked handled up front. Only unmapped keys, and Space without multi-select, reset it to
        // false.
        e.Handled = true;

        Keys key = e.KeyCode;

        switch (key)
        {
          case Keys.Space:
            if (_iconListBox.MultiSelect)
            {
              ApplySelection(_iconListBox.FocusedIndex, SelectionMode.Toggle);
            }
            else
            {
              e.Handled = false;
            }
            break;
          case Keys.End:
            MoveSelection(NavigationDirection.End);
            break;
          case Keys.Home:
            MoveSelection(NavigationDirection.Home);
            break;
          case Keys.Left:
            // When Orientation is not Vertical, the arrow keys swap axes: Left/Right step by whole
            // rows and Up/Down step by one item.
            MoveSelection(_iconListBox.Orientation == Orientation.Vertical ? NavigationDirection.Left : NavigationDirection.Up);
            break;
          case Keys.Up:
            MoveSelection(_iconListBox.Orientation == Orientation.Vertical ? NavigationDirection.Up : NavigationDirection.Left);
            break;
          case Keys.Right:
            MoveSelection(_iconListBox.Orientation == Orientation.Vertical ? NavigationDirection.Right : NavigationDirection.Down);
            break;
          case Keys.Down:
            MoveSelection(_iconListBox.Orientation == Orientation.Vertical ? NavigationDirection.Down : NavigationDirection.Right);
            break;
          case Keys.PageUp:
            MoveSelection(NavigationDirection.PageUp);
            break;
          case Keys.PageDown:
            MoveSelection(NavigationDirection.PageDown);
            break;
          default:
            e.Handled = false;
            break;
        }
      }
    }

    public void HandleMouseDown(MouseEventArgs e)
    {
      int index = _iconListBox.HitTest(e.X, e.Y);

      if (index != INVALID_INDEX)
      {
        // Read before focus or selection changes, so that a non-left click on an item that is
        // already selected keeps the existing selection and only moves focus.
        bool clickedOnSelected = _iconListBox.SelectedIndexList.Contains(index);

        // Requires Shift alone. Shift plus Control falls through to GetSelectionMode, which also
        // yields Range but anchors on _selectionStart rather than on the focused item. SelectRange
        // throws if FocusedIndex is outside the list.
        if (e.Button == MouseButtons.Left && _iconListBox.MultiSelect && Control.ModifierKeys == Keys.Shift)
        {
          SelectRange(_iconListBox.FocusedIndex, index);
          FocusIndex(index);
        }
        else
        {
          FocusIndex(index);

          if (e.Button == MouseButtons.Left || !clickedOnSelected)
          {
            ApplySelection(index, GetSelectionMode(true));
          }
        }
      }
    }

    /// <summary>
    /// Adds to the list in multi-select mode. In single-select mode it replaces only an existing
    /// first entry, so an empty list stays empty.
    /// </summary>
    public void UpdateSelection(int index)
    {
      IList<int> selected = _iconListBox.SelectedIndexList;

      _iconListBox.BeginUpdate();

      if (index == INVALID_INDEX)
      {
        selected.Clear();
      }
      else if (_iconListBox.MultiSelect)
      {
        selected.Add(index);
      }
      else if (selected.Count > 0)
      {
        if (selected[0] != index)
        {
          selected[0] = index;
        }
      }

      _iconListBox.EndUpdate();
    }

    public void RestoreSelection(IList<int> indices)
    {
      IList<int> selected = _iconListBox.SelectedIndexList;

      // AreEqual is order-sensitive, so the same indices in a different order still trigger a
      // rebuild and the event.
      if (!AreEqual(selected, indices))
      {
        _iconListBox.BeginUpdate();

        // Walks backwards so that RemoveAt does not shift entries still to be checked. Entries
        // also present in indices are kept.
        for (int i = selected.Count - 1; i >= 0; i--)
        {
          if (indices.Contains(selected[i]))
          {
            continue;
          }

          selected.RemoveAt(i);
        }

        // Every requested index is added, including ones kept by the loop above.
        for (int i = 0; i < indices.Count; i++)
        {
          selected.Add(indices[i]);
        }

        _iconListBox.EndUpdate();
        _iconListBox.RaiseSelectedIndexChanged();
      }
    }

    public void SelectItemsInRectangle(Rectangle range)
    {
      List<int> selection = [];
      int startetIndex = _iconListBox.TopItem;
      // Only visible items are tested. For example, TopItem 10, PageRowCount 3, Columns 4 and 100
      // items gives an inclusive end of 22. That is one past a full page, and the partial row
      // below it can also be hit.
      int endIndex = Math.Min(_iconListBox.TotalItemCount - 1, startetIndex + (_iconListBox.PageRowCount * _iconListBox.Columns));

      for (int i = startetIndex; i <= endIndex; i++)
      {
        Rectangle itemRectangle = _iconListBox.GetItemRect(i);

        if (!range.IntersectsWith(itemRectangle))
        {
          continue;
        }

        selection.Add(i);
      }

      RestoreSelection(selection);
    }

    private static bool AreEqual(IList<int> a, IList<int> b)
    {
      int countA = a.Count;
      int countB = b.Count;
      bool result;

      if (countA != countB)
      {
        result = false;
      }
      else
      {
        result = true;

        for (int i = 0; i < a.Count; i++)
        {
          if (a[i] == b[i])
          {
            continue;
          }

          result = false;
          break;
        }
      }

      return result;
    }

    /// <summary>
    /// Compares the whole key value, so any modifier bit makes this false. IsNavigationKey strips
    /// modifiers before calling it.
    /// </summary>
    private static bool IsMovementKey(Keys key)
    {
      return key == Keys.Left || key == Keys.Right || key == Keys.Up || key == Keys.Down || key == Keys.Home || key == Keys.End || key == Keys.PageUp || key == Keys.PageDown;
    }

    /// <summary>
    /// Arrow steps may land outside the list; for example, Up from index 2 with 4 columns gives -2,
    /// and FocusIndex and ApplySelection then do nothing. Page, Home and End are clamped instead.
    /// Home and End subtract or add the item count, so they clamp to 0 or to TotalItemCount - 1.
    /// </summary>
    private int GetIndex(NavigationDirection direction)
    {
      int result;

      switch (direction)
      {
        case NavigationDirection.Left:
          result = Move(-1, true);
          break;
        case NavigationDirection.Right:
          result = Move(1, true);
          break;
        case NavigationDirection.Up:
          result = Move(-_iconListBox.Columns, true);
          break;
        case NavigationDirection.Down:
          result = Move(_iconListBox.Columns, true);
          break;
        case NavigationDirection.PageUp:
          result = Move(-(_iconListBox.PageRowCount * _iconListBox.Columns), false);
          break;
        case NavigationDirection.PageDown:
          result = Move(_iconListBox.PageRowCount * _iconListBox.Columns, false);
          break;
        case NavigationDirection.Home:
          result = Move(-_iconListBox.TotalItemCount, false);
          break;
        case NavigationDirection.End:
          result = Move(_iconListBox.TotalItemCount, false);
          break;
        default:
          result = -1;
          break;
      }

      return result;
    }

    /// <summary>
    /// Offsets from the focused item, not from the anchor or the selected item. For example,
    /// PageDown with focus 90, a 12-item page and 100 items gives 102, which clamps to 99.
    /// </summary>
    private int Move(int amount, bool allowOutOfRange)
    {
      int result = _iconListBox.FocusedIndex + amount;

      if (!allowOutOfRange)
      {
        // keep the result within the edges of the list
        if (result < 0)
        {
          result = 0;
        }
        else if (result >= _iconListBox.TotalItemCount)
        {
          result = _iconListBox.TotalItemCount - 1;
        }
      }

      return result;
    }

    private SelectionMode GetSelectionMode(bool allowToggle)
    {
      SelectionMode result;

      if (_iconListBox.MultiSelect)
      {
        Keys modifiers = Control.ModifierKeys;

        // Shift is checked first, so Shift plus Control gives Range.
        if ((modifiers & Keys.Shift) != 0)
        {
          result = SelectionMode.Range;
        }
        else if ((modifiers & Keys.Control) != 0)
        {
          // For keyboard moves (allowToggle false), Control gives None, which moves focus without
          // changing the selection.
          result = allowToggle ? SelectionMode.Toggle : SelectionMode.None;
        }
        else
        {
          result = SelectionMode.Single;
        }
      }
      else
      {
        result = SelectionMode.Single;
      }

      return result;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
    private bool InBounds(int index)
    {
      return index >= 0 & index < _iconListBox.TotalItemCount;
    }

    private void MoveSelection(NavigationDirection direction)
    {
      int index;

      SelectionMode mode = GetSelectionMode(false);

      index = GetIndex(direction);

      FocusIndex(index);
      ApplySelection(index, mode);
    }

    /// <summary>
    /// Both indices must be 0 to TotalItemCount - 1, or ArgumentOutOfRangeException is thrown. The
    /// pair is put in order, so 7 and 3 give the range 3 to 7.
    /// </summary>
    private void SelectRange(int index1, int index2)
    {
      if (!InBounds(index1))
      {
        throw new ArgumentOutOfRangeException(nameof(index1), index1, null);
      }

      if (!InBounds(index2))
      {
        throw new ArgumentOutOfRangeException(nameof(index2), index2, null);
      }

      int start = index1;
      int end = index2;

      if (start > end)
      {
        int t = start;

        start = end;
        end = t;
      }

      IList<int> selected = _iconListBox.SelectedIndexList;

      _iconListBox.BeginUpdate();

      // Keeps only entries inside the new range, working backwards for the same reason as in
      // RestoreSelection.
      for (int i = selected.Count; i > 0; i--)
      {
        int selection = selected[i - 1];

        if (selection < start || selection > end)
        {
          selected.RemoveAt(i - 1);
        }
      }

      for (int i = start; i <= end; i++)
      {
        _iconListBox.SelectedIndexList.Add(i);
      }

      // SelectedIndex becomes the higher end of the range, which is not always the clicked or
      // focused item.
      _iconListBox.SelectedIndex = end;
      _iconListBox.EndUpdate();
      _iconListBox.RaiseSelectedIndexChanged();
    }

    private void FocusIndex(int index)
    {
      if (InBounds(index))
      {
        _iconListBox.FocusedIndex = index;
      }
    }

    /// <summary>
    /// Out-of-range indices and SelectionMode.None leave the selection unchanged.
    /// </summary>
    private void ApplySelection(int index, SelectionMode mode)
    {
      bool valid = InBounds(index);

      if (valid)
      {
        switch (mode)
        {
          case SelectionMode.Single:
            if (_iconListBox.MultiSelect)
            {
              // A range of one item clears every other selected entry and raises the change event.
              SelectRange(index, index);
            }
            else
            {
              _iconListBox.SelectedIndex = index;
            }
            _selectionStart = index;
            break;
          case SelectionMode.Range:
            // The anchor is left as it is, so the range can grow or shrink around it on later
            // moves.
            SelectRange(_selectionStart, index);
            break;
          case SelectionMode.Toggle:
            // Toggle edits the list directly, without BeginUpdate/EndUpdate or an explicit change
            // event.
            if (_iconListBox.SelectedIndexList.Contains(index))
            {
              _iconListBox.SelectedIndexList.Remove(index);
            }
            else
            {
              _iconListBox.SelectedIndexList.Add(index);
            }
            break;
        }
      }
    }

    #endregion

    #region Enumerations

    private enum NavigationDirection
    {
      /// <summary>
      /// Has no case in GetIndex, so it gives -1 and no movement.
      /// </summary>
      None,
      Home,
      End,
      Left,
      Right,
      Up,
      Down,
      PageUp,
      PageDown
    }

    private enum SelectionMode
    {
      None,
      Single,
      Range,
      Toggle
    }

    #endregion
  }
}
