/*
 * Base class for import plugins. The dialog stores its current item in Current when the page
 * changes, and derived classes produce the imported item from Import.
 */
namespace Cyotek.ApplicationServices.ImportExport
{
  public abstract class ImportProvider<T> : ImportExportProvider, IImportProvider<T>
    where T : class
  {
    #region Instance Fields

    private T _current;

    #endregion Instance Fields

    #region Instance Properties

    public T Current
    {
      get { return _current; }
      set { _current = value; }
    }

    #endregion Instance Properties

    #region Instance Methods

    public abstract T Import();

    #endregion Instance Methods
  }
}
