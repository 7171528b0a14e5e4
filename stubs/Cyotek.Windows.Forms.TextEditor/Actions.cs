// Stand-in for the outside text editor control's edit actions, written from their callers.

namespace Cyotek.Windows.Forms.TextEditor.Actions
{
  public abstract class AbstractEditAction
  {
    #region Methods

    public abstract void Execute(TextArea textArea);

    #endregion
  }

  /// <summary>
  /// Moves the caret to the end of the text and scrolls it into view.
  /// </summary>
  public class MoveToEnd : AbstractEditAction
  {
    #region Methods

    public override void Execute(TextArea textArea)
    {
      TextEditorControl editor;

      editor = textArea.MotherTextEditorControl;
      editor.Select(editor.TextLength, 0);
      editor.ScrollToCaret();
    }

    #endregion
  }
}
