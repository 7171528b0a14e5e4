/*
 * Fixed texts shared by the editors: a file-dialog filter for runnable programs and a property
 * category name.
 */
namespace Cyotek.CopyTools.Editors
{
  internal static class CommonStrings
  {
    #region Constants

    /// <summary>
    /// Standard file-dialog filter pairs of description|patterns, giving two choices: programs and
    /// all files.
    /// </summary>
    public const string ExecutableFilter = "Programs (*.exe;*.bat;*.cmd;*.sh)|*.exe;*.bat;*.cmd;*.sh|All Files (*.*)|*.*";

    #endregion
  }

  internal static class ApplicationStrings
  {
    #region Constants

    public const string Behavior = "Behavior";

    #endregion
  }
}
