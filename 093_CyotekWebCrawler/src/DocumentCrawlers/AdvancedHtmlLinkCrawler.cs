using System.Collections.Generic;

namespace Cyotek.Web.Crawler.DocumentCrawlers
{
  /// <summary>
  /// Performs crawling on a HTML document in a more relaxed manner than <see cref="HtmlLinkCrawler"/>
  /// </summary>
  public class AdvancedHtmlLinkCrawler : HtmlLinkCrawler
  {
    /// <summary>
    /// Separates multiple values found in the style attribute rule.
    /// </summary>
    private readonly char[] _delimiters = new char[] { ',' };

    /// <summary>
    /// A user expression containing either character is treated as an element path rather than a
    /// bare attribute name.
    /// </summary>
    private readonly char[] _delimiters2 = new char[] { '/', '@', };

    protected override HtmlElementExpression[] GetRules(WebCrawlerProject settings)
    {
      List<HtmlElementExpression> rules;
      HtmlAttributeExpression[] attributes;
      List<string> attributeNames;

      // Built-in rules come first; user expressions from the project settings are appended after
      // them in their given order.
      rules = new List<HtmlElementExpression>(16)
      {
        new HtmlElementExpression("//a|//area|//link[@rel = 'stylesheet']", "href"), // links, image maps and style sheets
        new HtmlElementExpression("//script|//frame|//iframe|//embed", "src"), // scripts, frames and embedded objects
        new HtmlElementExpression("//meta[@http-equiv = 'refresh']", new HtmlAttributeExpression("content", "url\\s*=\\s*(.*)$")), // Meta refresh
        new HtmlElementExpression("//form", "action"){AlternateCrawlType = CrawlType.Page }, // form urls
        new HtmlElementExpression("//object"){AlternateCrawlType = CrawlType.Page }, // object urls
        new HtmlElementExpression("//img[@srcset]", "srcset"), // image source progressive
        new HtmlElementExpression("//img|//input", "src"), // anything that has a src
        new HtmlElementExpression("//source", "src"),  //  media sources, such as audio, video, track.
        new HtmlElementExpression("//link[@rel = 'preload']", "href"), // preload
        new HtmlElementExpression("//link[contains(@type, 'rss')] | //link[contains(@type, 'atom')] | //link[contains(@type, 'apple-touch')] | //link[contains(@type, 'pinned-tab')] | //link[@rel = 'shortcut icon']", "href"), // feeds and touch icons
        new HtmlElementExpression("//amp-img", "src"), // AMP
        new HtmlElementExpression("//@style", new HtmlAttributeExpression { Name = "style", Pattern = @"url\(['""]([^\)]*?)['""]\)", Multiline = true, ValueSeparators = this._delimiters })
      };

      foreach (string expression in settings.HtmlCrawlExpressions)
      {
        attributeNames = ExtractAttributes(expression);

        // Each name returned by ExtractAttributes becomes its own attribute rule on the path.
        if (expression.IndexOfAny(this._delimiters2) != -1)
        {
          attributes = new HtmlAttributeExpression[attributeNames.Count];

          for (int i = 0; i < attributeNames.Count; i++)
          {
            attributes[i] = new HtmlAttributeExpression(attributeNames[i]);
          }

          rules.Add(new HtmlElementExpression(expression, attributes));
        }
        else
        {
          // A bare name selects that attribute on any element, e.g. "data-src" gives the path
          // "@data-src" reading attribute "data-src".
          rules.Add(new HtmlElementExpression("@" + expression, expression));
        }
      }

      return rules.ToArray();
    }
  }
}
