/*
 * Options naming which part of an HTML node to write out.
 */
namespace Cyotek.Web.Crawler.Dom
{
  public enum HtmlNodeWriterOption
  {
    Outer,
    Inner,
    Text,
    All
  }
}
