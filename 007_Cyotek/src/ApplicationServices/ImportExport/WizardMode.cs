namespace Cyotek.ApplicationServices.ImportExport
{
  /// <summary>
  /// How a provider's wizard is shown.
  /// </summary>
  public enum WizardMode
  {
    /// <summary>
    /// The provider's pages are shown inside the import/export dialog.
    /// </summary>
    Embedded,

    /// <summary>
    /// The provider shows its own wizard (ShowCustomWizard).
    /// </summary>
    Custom
  }
}
