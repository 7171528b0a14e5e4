/*
 * A text editor control that handles the application's Copy action by putting text on the Windows
 * Forms clipboard. Any other action returns false, so the caller learns it was not handled here.
 */
using Cyotek.ApplicationServices;
using Cyotek.Windows.Forms.TextEditor;

namespace Cyotek.SitemapCreator.Addins.Preview
{
  internal class ActionTextEditor : TextEditorControl, IActionProcessor
  {
    #region Methods

    public bool Execute(ApplicationAction action)
    {
      bool handled;

      switch (action)
      {
        case ApplicationAction.Copy:
          handled = true;

          string toClipboard = this.SelectedText;

          // With nothing selected, the whole text is copied instead.
          if (string.IsNullOrEmpty(toClipboard))
          {
            toClipboard = this.Text;
          }

          System.Windows.Forms.Clipboard.SetText(toClipboard);

          break;
        default:
          handled = false;
          break;
      }

      return handled;
    }

    #endregion Methods
  }
}
