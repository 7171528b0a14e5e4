/*
 * Event data for the wizard page hooks: the read-only provider given at construction, plus the
 * Cancel flag inherited from CancelEventArgs.
 */
using System.ComponentModel;

namespace Cyotek.ApplicationServices.ImportExport
{
  public class WizardPageEventArgs : CancelEventArgs
  {
    #region Instance Fields

    private readonly IImportExportProvider _provider;

    #endregion Instance Fields

    #region Constructors

    public WizardPageEventArgs(IImportExportProvider provider)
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
  }
}
