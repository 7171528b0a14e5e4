using Cyotek.Windows.Forms.Wizard;

namespace Cyotek.WebCopy.Wizards.Pages
{
  /// <summary>
  /// Base of the New Project Wizard pages: each edits the project the wizard command shares through the wizard's
  /// values.
  /// </summary>
  public class NewProjectWizardPage : WizardPage
  {
    #region Fields

    private WebCopyProject _project;

    #endregion

    #region Properties

    protected WebCopyProject Project => _project;

    #endregion

    #region Methods

    protected override void OnInitialize()
    {
      _project = (WebCopyProject)this.Wizard.Values[LocalizedText.gb(7533)];

      base.OnInitialize();
    }

    #endregion
  }
}
