/*
 * Lets a text box run an application action on itself. IsTextEditorAction gates the switch:
 * actions failing it return false, and all others return true.
 */
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public static class ApplicationActionExtensions
  {
    /// <summary>
    /// Performs the specified action.
    /// </summary>
    /// <param name="textBox">The text box.</param>
    /// <param name="action">The action.</param>
    /// <returns><c>true</c> if the action was performed; otherwise <c>false</c>.</returns>
    public static bool PerformAction(this TextBoxBase textBox, ApplicationAction action)
    {
      bool result;

      result = true;
      // An action that passes this check but has no case below still returns true, because result
      // starts true.
      if (action.IsTextEditorAction())
      {
        switch (action)
        {
          case ApplicationAction.Copy:
            textBox.Copy();
            break;
          case ApplicationAction.Cut:
            textBox.Cut();
            break;
          case ApplicationAction.Paste:
            textBox.Paste();
            break;
          case ApplicationAction.Delete:
            // Delete replaces only the current selection, so with nothing selected the text is
            // unchanged. ReadOnly is not consulted by any case here.
            textBox.SelectedText = string.Empty;
            break;
          case ApplicationAction.SelectAll:
            textBox.SelectAll();
            break;
          case ApplicationAction.Clear:
            textBox.SelectionLength = 0;
            break;
        }
      }
      else
      {
        result = false;
      }
      return result;
    }
  }
}
