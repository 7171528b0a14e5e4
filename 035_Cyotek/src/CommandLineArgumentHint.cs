namespace Cyotek
{
  /// <summary>
  /// Indicates the purpose of a command line argument. This value may be used to determine how to parse or how to display an argument in a UI, as examples.
  /// </summary>
  public enum CommandLineArgumentHint
  {
    /// <summary>
    /// Zero means the argument has no particular purpose.
    /// </summary>
    None = 0,

    FileName = 1,

    DirectoryName = 2,

    HttpUri = 3
  }
}
