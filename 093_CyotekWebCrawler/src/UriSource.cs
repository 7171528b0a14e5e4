/*
 * Records where a discovered address came from, with Description text for display.
 */
using System.ComponentModel;

namespace Cyotek.Web.Crawler
{
  public enum UriSource
  {
    Unknown,
    [Description("HTML")]
    Html,
    [Description("Stylesheet")]
    Css,
    [Description("Redirect")]
    Redirect,
    [Description("Script")]
    Script,
    [Description("User")]
    User,

    /// <summary>
    /// None aliases Unknown, so both are zero, the value of an unset field.
    /// </summary>
    None = Unknown
  }
}
