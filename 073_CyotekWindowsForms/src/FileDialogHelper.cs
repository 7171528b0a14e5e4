namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Ties a header's filter button clicks to the header window that raises them.
  /// </summary>
  internal sealed class FileDialogHelper
  {
    #region Constructors

    public FileDialogHelper(HeaderSubclassWindow header)
    {
      this.Header = header;
    }

    #endregion Constructors

    #region Properties

    public HeaderSubclassWindow Header { get; }

    #endregion Properties
  }
}
