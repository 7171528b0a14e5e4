using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  internal static class ClipboardHelpers
  {
    #region Methods

    /// <summary>
    /// Places the text on the clipboard; returns false when there is no text to copy.
    /// </summary>
    public static bool CopyText(string text)
    {
      bool result;

      result = !string.IsNullOrEmpty(text);

      if (result)
      {
        Clipboard.SetText(text);
      }

      return result;
    }

    #endregion Methods
  }
}
