using System.Collections.Generic;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.ImportExport
{
  /// <summary>
  /// An import or export plug-in as the import/export wizard drives it.
  /// </summary>
  public interface IImportExportProvider
  {
    #region Properties

    string CurrentFileName { get; set; }

    string Description { get; }

    IDictionary<string, object> PropertyBag { get; }

    string Title { get; }

    WizardMode WizardMode { get; }

    #endregion

    #region Methods

    string GetHelpTopic(int index);

    WizardPage GetPage(int index);

    WizardStage NextStage(int index);

    DialogResult ShowCustomWizard();

    #endregion
  }
}
