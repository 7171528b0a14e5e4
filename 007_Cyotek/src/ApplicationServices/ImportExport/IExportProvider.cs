namespace Cyotek.ApplicationServices.ImportExport
{
  /// <summary>
  /// An export plug-in: Export writes the given item.
  /// </summary>
  public interface IExportProvider<T> : IImportExportProvider
    where T : class
  {
    #region Properties

    T Current { get; set; }

    #endregion

    #region Methods

    void Export(T value);

    #endregion
  }
}
