/*
 * Adds an extension that runs the text editor's MoveToEnd action on the active text area of an
 * editor control.
 */
using Cyotek.Windows.Forms.TextEditor;
using Cyotek.Windows.Forms.TextEditor.Actions;

namespace Cyotek.ApplicationServices.Scripting
{
  internal static class TextEditorExtensions
  {
    #region Fields

    /// <summary>
    /// One shared action instance serves every call.
    /// </summary>
    private static readonly AbstractEditAction _moveToEnd = new MoveToEnd();

    #endregion Fields

    #region Methods

    public static void MoveCaretToEnd(this TextEditorControl editor)
    {
      _moveToEnd.Execute(editor.ActiveTextAreaControl.TextArea);
    }

    #endregion Methods
  }
}
