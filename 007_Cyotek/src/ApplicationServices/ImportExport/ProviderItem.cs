/*
 * Wraps an import or export provider so that ToString returns its Title. That is the text list
 * controls such as ListBox show for an item when no display member is set.
 */
namespace Cyotek.ApplicationServices.ImportExport
{
  internal sealed class ProviderItem
  {
    #region Instance Fields

    private readonly IImportExportProvider _provider;

    #endregion Instance Fields

    #region Constructors

    public ProviderItem(IImportExportProvider provider)
    {
      _provider = provider;
    }

    #endregion Constructors

    #region Instance Properties

    public IImportExportProvider Provider
    {
      get { return _provider; }
    }

    #endregion Instance Properties

    #region Instance Methods

    public override string ToString()
    {
      return this.Provider.Title;
    }

    #endregion Instance Methods
  }
}
