/*
 * How one host relates to another, numbered implicitly from 0 to 4.
 */
namespace Cyotek.Web.Crawler
{
  public enum HostRelationship
  {
    None,

    Same,

    Parent,

    Child,

    Sibling
  }
}
