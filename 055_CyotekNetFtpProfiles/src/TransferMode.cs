namespace Cyotek.Net.Ftp.Profiles
{
  public enum TransferMode
  {
    /// <summary>
    /// Use the default transfer mode.
    /// </summary>
    Default,

    /// <summary>
    /// Use active transfer mode.
    /// </summary>
    Active,

    /// <summary>
    /// Use passive transfer mode.
    /// </summary>
    Passive,
  }
}
