/*
 * Routes edit actions such as copy, cut, paste, delete, select all and clear to a given control.
 * PerformAction first lets a control that implements IActionProcessor handle the action itself.
 * Otherwise PerformControlAction picks a built-in handler by control type: text boxes, list views
 * and editable combo boxes. A control that matches none of these passes the action to its parent,
 * so the search climbs the container chain until something handles it or the top is reached. Each
 * path returns true only when the action was treated as carried out.
 */
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using System.Windows.Forms;
using Cyotek.Win32;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Performs application actions on controls.
  /// </summary>
  public static class ActionProcessor
  {
    /// <summary>
    /// This is the entry point. PerformControlAction also calls it again with each parent control
    /// in turn.
    /// </summary>
    public static bool PerformAction(ApplicationAction action, Control control)
    {
      IActionProcessor actionProcessor;
      bool result;

      actionProcessor = control as IActionProcessor;

      if (actionProcessor == null)
      {
        result = PerformControlAction(action, control);
      }
      else
      {
        result = actionProcessor.PerformAction(action);
      }

      return result;
    }

    #region Support Methods

    /// <summary>
    /// Returns false when no handler applies and the control has no parent.
    /// </summary>
    private static bool PerformControlAction(ApplicationAction action, Control control)
    {
      TextBoxBase textBoxBase;
      ListView listView;
      ComboBox comboBox;
      bool done;

      done = false;

      textBoxBase = control as TextBoxBase;
      listView = control as ListView;
      comboBox = control as ComboBox;

      if (textBoxBase != null)
      {
        done = PerformTextBoxAction(action, textBoxBase);
      }
      else if (listView != null)
      {
        done = PerformListViewAction(action, listView);
      }
      else if (comboBox != null && comboBox.DropDownStyle != ComboBoxStyle.DropDownList)
      {
        // Drop-down-list combo boxes have no editable text, so they skip this branch and fall
        // through to the parent branch below.
        done = PerformComboBoxAction(action, comboBox);
      }
      else if (control.Parent != null)
      {
        // Calling PerformAction rather than PerformControlAction lets an ancestor that implements
        // IActionProcessor take over. At the top-level control Parent is null and the result stays
        // false.
        done = PerformAction(action, control.Parent);
      }

      return done;
    }

    private static bool PerformComboBoxAction(ApplicationAction action, ComboBox comboBox)
    {
      // These are the standard clipboard window messages, sent to the native combo box so that it
      // performs the operation on its edit text.
      const int WM_CUT = 0x0300;
      const int WM_COPY = 0x0301;
      const int WM_PASTE = 0x0302;
      bool result;

      // Every listed action reports success without further checks. Actions with no case here,
      // such as SelectAll or Clear, return false.
      result = true;

      switch (action)
      {
        case ApplicationAction.Copy:
          NativeMethods.SendMessage(comboBox.Handle, WM_COPY, 0, 0);
          break;
        case ApplicationAction.Cut:
          NativeMethods.SendMessage(comboBox.Handle, WM_CUT, 0, 0);
          break;
        case ApplicationAction.Paste:
          NativeMethods.SendMessage(comboBox.Handle, WM_PASTE, 0, 0);
          break;
        case ApplicationAction.Delete:
          comboBox.SelectedText = null;
          break;
        default:
          result = false;
          break;
      }
      return result;
    }

    private static bool PerformListViewAction(ApplicationAction action, ListView listView)
    {
      bool result;

      result = true;

      switch (action)
      {
        case ApplicationAction.Copy:
          listView.CopySelectionToClipboard();
          break;
        case ApplicationAction.SelectAll:
          listView.SelectAll();
          break;
        case ApplicationAction.Clear:
          // Clear only deselects the items; they stay in the list.
          listView.SelectedItems.Clear();
          break;
        default:
          result = false;
          break;
      }
      return result;
    }

    private static bool PerformTextBoxAction(ApplicationAction action, TextBoxBase textBox)
    {
      bool result;

      // This starts false so that Cut, Paste and Delete on a read-only box, and any action not
      // listed, report that nothing was done. Copy, SelectAll and Clear work even when the box is
      // read-only.
      result = false;

      switch (action)
      {
        case ApplicationAction.Copy:
          textBox.Copy();
          result = true;
          break;
        case ApplicationAction.Cut:
          if (!textBox.ReadOnly)
          {
            textBox.Cut();
            result = true;
          }
          break;
        case ApplicationAction.Paste:
          if (!textBox.ReadOnly)
          {
            textBox.Paste();
            result = true;
          }
          break;
        case ApplicationAction.SelectAll:
          textBox.SelectAll();
          result = true;
          break;
        case ApplicationAction.Clear:
          // Clear drops the selection but leaves the text and the selection start where they are.
          textBox.SelectionLength = 0;
          result = true;
          break;
        case ApplicationAction.Delete:
          if (!textBox.ReadOnly)
          {
            if (textBox.SelectionLength > 0)
            {
              textBox.SelectedText = string.Empty;
            }
            else
            {
              // With no selection, Delete removes the character after the caret. Example: Text
              // "abc" with SelectionStart 1 becomes "ac". At the end of the text nothing is
              // removed, but the action still counts as done.
              if (textBox.SelectionStart < textBox.Text.Length)
              {
                int position;

                position = textBox.SelectionStart;
                textBox.Text = textBox.Text.Remove(position, 1);
                // Assigning Text can move the caret, so the saved position is restored.
                textBox.SelectionStart = position;
              }
            }
            
            result = true;
          }
          break;
      }
      return result;
    }
    #endregion
  }
}
