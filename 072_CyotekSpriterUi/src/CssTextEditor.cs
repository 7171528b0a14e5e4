using Cyotek.Windows.Forms.TextEditor;

namespace Cyotek.Spriter.Ui
{
  /// <summary>
  /// Text editor that shows style sheets with CSS highlighting.
  /// </summary>
  internal class CssTextEditor : TextEditorControl
  {
    #region Constructors

    public CssTextEditor()
    {
      this.SetLexer("CSS");
    }

    #endregion
  }
}
