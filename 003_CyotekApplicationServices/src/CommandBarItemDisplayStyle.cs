namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Specifies the display style in use by a command bar item.
  /// </summary>
  public enum CommandBarItemDisplayStyle
  {
    /// <summary>
    /// As default.
    /// </summary>
    None,
    /// <summary>
    /// Only the text is displayed
    /// </summary>
    Text,
    /// <summary>
    /// Only the image is displayed.
    /// </summary>
    Image,
    /// <summary>
    /// Both text and image are displayed.
    /// </summary>
    ImageAndText
  }
}
