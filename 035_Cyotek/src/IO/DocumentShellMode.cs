namespace Cyotek.IO
{
  /// <summary>
  /// Specifies the mode to use when opening a document.
  /// </summary>
  public enum DocumentShellMode
  {
    /// <summary>
    /// Indicates the registered application for the file should be used to open the document.
    /// </summary>
    RegisteredApplication = 0,

    /// <summary>
    /// Indicates a custom application should be used to open the document.
    /// </summary>
    Custom,

    /// <summary>
    /// Indicates the program's own editor command should be used to open the document.
    /// </summary>
    Internal
  }
}
