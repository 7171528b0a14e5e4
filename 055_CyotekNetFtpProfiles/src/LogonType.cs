namespace Cyotek.Net.Ftp.Profiles
{
  public enum LogonType
  {
    /// <summary>
    /// Anonymous access
    /// </summary>
    Annonymous,

    /// <summary>
    /// Normal access
    /// </summary>
    Normal,

    /// <summary>
    /// Normal access, prompt for password
    /// </summary>
    PromptForPassword
  }
}
