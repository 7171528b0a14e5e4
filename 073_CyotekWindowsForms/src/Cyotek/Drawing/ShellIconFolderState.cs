namespace Cyotek.Drawing
{
  /// <summary>Defines the open state of a folder</summary>
  public enum ShellIconFolderState
  {
    /// <summary>The folder is open</summary>
    Open,
    /// <summary>The folder is closed</summary>
    Closed
  }
}
