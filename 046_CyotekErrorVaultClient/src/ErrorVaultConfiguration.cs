namespace Cyotek.ErrorVault.Client
{
  /// <summary>
  /// Where reports are sent, and whether reports that cannot be sent are kept for a later try.
  /// </summary>
  public class ErrorVaultConfiguration
  {
    #region Properties

    public bool AllowLocalReports { get; set; }

    public string ServerUri { get; set; }

    #endregion
  }
}
