namespace Cyotek.ApplicationServices.ImportExport
{
  /// <summary>
  /// What the wizard's Next button does after a page.
  /// </summary>
  public enum WizardStage
  {
    /// <summary>
    /// Next shows the provider's next page.
    /// </summary>
    Step,

    /// <summary>
    /// Next leaves the page and completes the wizard.
    /// </summary>
    Next
  }
}
