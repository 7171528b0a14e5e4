/*
 * Supplies a crawler that keeps the link-finding behaviour of HtmlLinkCrawler and only replaces
 * its matching rules with a fixed list of three element expressions, rebuilt on each request.
 */
using System.Collections.Generic;


using System.Web;
using HtmlAgilityPack;

namespace Cyotek.Web.Crawler.DocumentCrawlers
{
    public sealed class NavigationHtmlLinkCrawler : HtmlLinkCrawler
    {
      
        #region Protected Methods

        protected override HtmlElementExpression[] GetRules(WebCrawlerProject settings)
        {
            List<HtmlElementExpression> expressions;

            expressions = new List<HtmlElementExpression>();

            // Only this rule adds an attribute constraint; the next two are each built from two
            // strings.
            expressions.Add(new HtmlElementExpression(ba.ait(9480), new HtmlAttributeExpression(ba.ait(9462), ba.ait(9470))));
            expressions.Add(new HtmlElementExpression(ba.ait(9422), ba.ait(9428)));
            expressions.Add(new HtmlElementExpression(ba.ait(9439), ba.ait(9396)));

            // ToArray yields a new array per call, so callers never share one rules array.
            return expressions.ToArray();
        }

        #endregion
    }
}
