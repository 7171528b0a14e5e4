namespace Cyotek.Extensions.Rss
{
  partial class RssExtension
  {
    #region Constants

    /// <summary>
    /// Names the extension's settings key, command bar and menu items.
    /// </summary>
    public const string ExtensionId = "Cyotek.Extensions.Rss";

    #endregion
  }
}
