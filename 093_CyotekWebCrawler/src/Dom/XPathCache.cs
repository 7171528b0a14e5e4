/*
 * Caches compiled XPathExpression objects in two dictionaries, keyed by their exact,
 * case-sensitive text. The permanent store is never emptied. The compiled store is cleared
 * wholesale once it holds more than CacheLimit entries.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;

namespace Cyotek.Web.Crawler.Dom
{
  internal static class XPathCache
  {
    #region  Constants and Fields 

    private static readonly Dictionary<string, XPathExpression> compiledExpressions;

    private static readonly Dictionary<string, XPathExpression> permanentExpressions;

    private static int cacheLimit;

    #endregion

    #region  Constructors and Destructors 

    static XPathCache()
    {
      permanentExpressions = new Dictionary<string, XPathExpression>(StringComparer.Ordinal);
      compiledExpressions = new Dictionary<string, XPathExpression>(StringComparer.Ordinal);
      cacheLimit = 99;
    }

    #endregion

    #region  Public Properties 

    public static int CacheLimit
    {
      get
      {
        return cacheLimit;
      }

      set
      {
        cacheLimit = value;
      }
    }

    #endregion

    #region  Public Methods and Operators 

    public static XPathExpression GetCompiled(string xpath)
    {
      if (!compiledExpressions.TryGetValue(xpath, out XPathExpression expression))
      {
        // With the default limit of 99, the 100th distinct expression is added when Count is 99.
        // The next miss finds Count at 100, clears everything and stores only itself. A negative
        // limit clears on every miss, leaving one entry.
        if (compiledExpressions.Count > cacheLimit)
        {
          compiledExpressions.Clear();
        }

        expression = XPathExpression.Compile(xpath);

        compiledExpressions[xpath] = expression;
      }

      return expression;
    }

    public static XPathExpression GetPermanent(string xpath)
    {
      if (!permanentExpressions.TryGetValue(xpath, out XPathExpression expression))
      {
        expression = XPathExpression.Compile(xpath);

        permanentExpressions[xpath] = expression;
      }

      return expression;
    }

    #endregion
  }
}
