namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Ties a header's filter changes to the header window that raises them.
  /// </summary>
  internal sealed class SortArrowHelper
  {
    #region Constructors

    public SortArrowHelper(HeaderSubclassWindow header)
    {
      this.Header = header;
    }

    #endregion Constructors

    #region Properties

    public HeaderSubclassWindow Header { get; }

    #endregion Properties
  }
}
