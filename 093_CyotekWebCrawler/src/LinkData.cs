/*
 * Holds one found link: its URL, the tag and source it came from; ToString shows Url, or the type
 * name when Url is null.
 */
namespace Cyotek.Web.Crawler
{
  public sealed class LinkData
  {
    #region Public Properties

    public UriSource Source { get; set; }

    public HtmlTag Tag { get; set; }

    public string Url { get; set; }

    #endregion

    #region Overridden Methods

    public override string ToString()
    {
      return this.Url ?? base.ToString();
    }

    #endregion
  }
}
