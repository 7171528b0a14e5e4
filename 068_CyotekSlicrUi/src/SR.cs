namespace Cyotek.Slicr.Ui
{
  /// <summary>
  /// Texts and keys of the Slicr controls.
  /// </summary>
  internal static class SR
  {
    #region Constants

    public const string MruSubKey = "OutputFileNames";

    public const string NoDialogForFileFormat = "This file format has no settings.";

    #endregion
  }
}
