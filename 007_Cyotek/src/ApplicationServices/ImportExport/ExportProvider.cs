namespace Cyotek.ApplicationServices.ImportExport
{
  ///<summary>Represents an exporter.</summary>
  public abstract class ExportProvider<T> : ImportExportProvider, IExportProvider<T>
    where T : class
  {
    #region Fields

    /// <summary>
    /// Only stores the value; Export receives its value as an argument and does not read this
    /// field.
    /// </summary>
    private T _current;

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the object to be exported.
    /// </summary>
    /// <value>The current export value.</value>
    public T Current
    {
      get => _current;
      set => _current = value;
    }

    #endregion

    #region Abstract Methods

    /// <summary>
    /// Exports the specified value.
    /// </summary>
    /// <param name="value">The value to export.</param>
    public abstract void Export(T value);

    #endregion
  }
}
