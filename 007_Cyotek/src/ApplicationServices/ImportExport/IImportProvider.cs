namespace Cyotek.ApplicationServices.ImportExport
{
  /// <summary>
  /// An import plug-in: Import returns the new item (Current is the item the wizard was opened with).
  /// </summary>
  public interface IImportProvider<T> : IImportExportProvider
    where T : class
  {
    #region Properties

    T Current { get; set; }

    #endregion

    #region Methods

    T Import();

    #endregion
  }
}
