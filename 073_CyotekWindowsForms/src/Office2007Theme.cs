namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Defines the Office 2007 theme to use.
  /// </summary>
  public enum Office2007Theme
  {
    /// <summary>
    /// The black theme
    /// </summary>
    Black,
    /// <summary>
    /// The blue theme
    /// </summary>
    Blue,
    /// <summary>
    /// The silver theme
    /// </summary>
    Silver,
    /// <summary>
    /// The Access theme
    /// </summary>
    Access,
    /// <summary>
    /// The Outlook theme
    /// </summary>
    Outlook
  }
}
