/*
 * Parses an HTML stream into either a whole document or a single fragment node, with overloads
 * that take or omit the text encoding.
 */
using System.IO;
using System.Text;

namespace Cyotek.Web.Crawler.Dom
{
  public interface IHtmlParser
  {
    #region Methods

    HtmlDocument ParseDocument(Stream stream, Encoding encoding);

    HtmlDocument ParseDocument(Stream stream);

    HtmlNode ParseFragment(Stream stream, Encoding encoding);

    HtmlNode ParseFragment(Stream stream);

    #endregion
  }
}
