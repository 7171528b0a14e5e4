namespace Cyotek.Spriter.Ui
{
  /// <summary>
  /// Edits the CSS options: class name parts, position inversion and how an existing style sheet is updated.
  /// </summary>
  public class CssPropertiesDialog : PropertyGridDialog
  {
    #region Constructors

    public CssPropertiesDialog(CssOptions options)
      : base("CSS Options", options, "OK")
    {
    }

    #endregion
  }
}
