namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Names of the standard status bar items (the status label is the one status messages go to).
  /// </summary>
  internal static class CommandIds
  {
    public const string StatusLabel = "statusLabel";

    public const string StatusSeparator = "statusSeparator";
  }
}
