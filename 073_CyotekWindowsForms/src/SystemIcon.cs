namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Defines the valid system icon values
  /// </summary>
  public enum SystemIcon
  {
    /// <summary>Invalid system icon</summary>
    None = 0,
    /// <summary>Sample icons</summary>
    Sample = 32512,
    /// <summary>Error icon</summary>
    Error = 32513,
    /// <summary>Question icon</summary>
    Question = 32514,
    /// <summary>Exclamation icon</summary>
    Exclamation = 32515,
    /// <summary>Asterisk icon</summary>
    Asterisk = 32516,
    /// <summary>Windows logo icon</summary>
    WinLogo = 32517,
    /// <summary>Shield icon</summary>
    Shield = 32518
  }
}
