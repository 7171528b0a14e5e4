/*
 * Holds XPath expressions that select common HTML elements from a parsed document.
 */
using System;
namespace Cyotek.Web.Crawler.Dom
{
    static class XPathQueries
    {
        #region Constants

        public const String BodyXPath = "//body";
        public const String FormXPath = "//form";
        public const String HeadXPath = "//head";
        public const String ImageXPath = "//img[@src]";
        /// <summary>
        /// Matches both anchor and image-map area elements that carry an href.
        /// </summary>
        public const String LinkXPath = "//a[@href]|//area[@href]";
        public const String ScriptXPath = "//script";
        public const String StyleXPath = "//style";

        #endregion
    }
}
