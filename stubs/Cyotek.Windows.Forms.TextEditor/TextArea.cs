// Stand-in for the outside text editor control's text area classes, written from their callers: the text
// area is the editing surface of its TextEditorControl.

namespace Cyotek.Windows.Forms.TextEditor
{
  public class TextArea
  {
    #region Constructors

    public TextArea(TextEditorControl motherTextEditorControl)
    {
      this.MotherTextEditorControl = motherTextEditorControl;
    }

    #endregion

    #region Properties

    public TextEditorControl MotherTextEditorControl { get; }

    #endregion

    #region Methods

    /// <summary>
    /// Inserts text at the caret, replacing the selection.
    /// </summary>
    public void InsertString(string text)
    {
      this.MotherTextEditorControl.SelectedText = text;
    }

    #endregion
  }

  public class TextAreaControl
  {
    #region Constructors

    public TextAreaControl(TextArea textArea)
    {
      this.TextArea = textArea;
    }

    #endregion

    #region Properties

    public TextArea TextArea { get; }

    #endregion
  }
}
