namespace Cyotek.Spriter.Ui
{
  /// <summary>
  /// Edits the project's export options (which files to write and where) before an export.
  /// </summary>
  public class ExportDialog : PropertyGridDialog
  {
    #region Constructors

    public ExportDialog(ExportOptions options)
      : base("Export", options, "&Export")
    {
    }

    #endregion
  }
}
