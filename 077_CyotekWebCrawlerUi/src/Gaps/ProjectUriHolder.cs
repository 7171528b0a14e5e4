namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>
  /// Address box of an option page; the address may be a pattern of the project's links.
  /// </summary>
  internal class ProjectUriHolder : UriTextBox
  {
  }
}
