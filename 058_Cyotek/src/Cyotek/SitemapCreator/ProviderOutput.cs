/*
 * Pairs generated content, held as a string, with the MIME type that describes it.
 */
namespace Cyotek.SitemapCreator
{
  public class ProviderOutput
  {
    private string _data;

    private string _mimeType;

    public string Data
    {
      get { return this._data; }
      set { _data = value; }
    }

    public string MimeType
    {
      get { return _mimeType; }
      set { _mimeType = value; }
    }
  }
}
