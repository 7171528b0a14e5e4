/*
 * Searches the text of a RichTextBox for a string, ignoring case under the current culture. The
 * search does not wrap: past the end or before the start it returns false and leaves the selection
 * as it was.
 */
using System.Windows.Forms;

namespace Cyotek.Windows.Forms.Editors
{
  /// <summary>
  /// Finds text in a TextEditor from the caret, forwards or backwards, selecting the match.
  /// </summary>
  public class FindReplaceAdapter
  {
    #region Fields

    private readonly RichTextBox _editor;

    #endregion

    #region Constructors

    public FindReplaceAdapter(RichTextBox editor)
    {
      _editor = editor;
    }

    #endregion

    #region Methods

    public bool Find(FindReplaceOptions options)
    {
      string text;
      int index;

      text = _editor.Text;
      // Down starts just after the selection, so a repeat search skips the current match; up
      // starts one before the selection start, and at position 0 there is nothing before it,
      // giving -1.
      index = options.SearchDown
        ? text.IndexOf(options.SearchText, System.Math.Min(text.Length, _editor.SelectionStart + _editor.SelectionLength), System.StringComparison.CurrentCultureIgnoreCase)
        : _editor.SelectionStart > 0 ? text.LastIndexOf(options.SearchText, _editor.SelectionStart - 1, System.StringComparison.CurrentCultureIgnoreCase) : -1;

      if (index != -1)
      {
        _editor.Select(index, options.SearchText.Length);
        _editor.ScrollToCaret();
      }

      return index != -1;
    }

    #endregion
  }
}
