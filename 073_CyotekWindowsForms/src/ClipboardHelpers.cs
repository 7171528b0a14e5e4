/*
 * Wraps Windows Forms Clipboard calls for images, text and lists of file paths. The Clipboard
 * class needs an STA thread, so callers must be on one. CopyText skips the clipboard entirely for
 * null or empty text.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  public static class ClipboardHelpers
  {
    #region Methods

    public static void CopyImage(Image image)
    {
      Clipboard.SetImage(image);
    }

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

    public static string GetText()
    {
      return Clipboard.GetText();
    }

    public static void SetFileDropList(System.Collections.Generic.IEnumerable<string> files)
    {
      System.Collections.Specialized.StringCollection list;

      list = new System.Collections.Specialized.StringCollection();

      // Clipboard.SetFileDropList takes a StringCollection, so the sequence is copied into one. An
      // empty sequence gives an empty collection, which that call rejects with an
      // ArgumentException.
      foreach (string file in files)
      {
        list.Add(file);
      }

      Clipboard.SetFileDropList(list);
    }

    public static bool HasText()
    {
      return Clipboard.ContainsText();
    }

    #endregion Methods
  }
}
