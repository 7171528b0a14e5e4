/*
 * Wraps a root HtmlNode and forwards every query to it, adding shortcut properties that run fixed
 * XPath expressions for common elements. The constructor starts with an empty root whose
 * OwnerDocument is this instance. Load and LoadHtml parse through AgilityHtmlParser into a
 * throwaway document, then adopt its root and repoint the root's OwnerDocument here. Fixed paths
 * come from XPathCache's permanent store, so each is compiled once per process.
 */
using System.IO;
using System.Xml.XPath;
using Cyotek.Web.Crawler.HtmlParsers;

namespace Cyotek.Web.Crawler.Dom
{
  public class HtmlDocument
  {
    #region  Constructors and Destructors 

    public HtmlDocument()
    {
      this.documentElement = new HtmlNode
      {
        OwnerDocument = this
      };

      // BaseUri starts as about:blank, and loading content does not change it.
      this.baseUri = "about:blank";
    }

    #endregion

    #region  Public Properties 

    public string BaseUri
    {
      get
      {
        return this.baseUri;
      }

      set
      {
        this.baseUri = value;
      }
    }

    public HtmlNode Body
    {
      get
      {
        // Passes a plain string rather than a cached expression, so this goes through the string
        // overload of SelectSingleNode on the root.
        return this.SelectSingleNode("body");
      }
    }

    public HtmlNode DocumentElement
    {
      get
      {
        return this.documentElement;
      }

      set
      {
        this.documentElement = value;

        if (value != null)
        {
          value.OwnerDocument = this;
        }
      }
    }

    public HtmlNodeList Forms
    {
      get
      {
        return this.SelectNodes(XPathCache.GetPermanent("//form"));
      }
    }

    public HtmlNode Head
    {
      get
      {
        return this.SelectSingleNode(XPathCache.GetPermanent("//head"));
      }
    }

    public HtmlNodeList Images
    {
      get
      {
        return this.SelectNodes(XPathCache.GetPermanent("//img"));
      }
    }

    public HtmlNodeList Links
    {
      get
      {
        return this.SelectNodes(XPathCache.GetPermanent("//a"));
      }
    }

    public HtmlNodeList Scripts
    {
      get
      {
        return this.SelectNodes(XPathCache.GetPermanent("//script"));
      }
    }

    public HtmlNodeList StyleSheets
    {
      get
      {
        // XPath equality is exact, so a link with rel="Stylesheet" or rel="alternate stylesheet"
        // is not included.
        return this.SelectNodes(XPathCache.GetPermanent("//link[@rel='stylesheet']"));
      }
    }

    #endregion

    #region  Public Methods and Operators

    public HtmlNode GetElementById(string id)
    {
      return this.documentElement.ChildNodes.GetElementById(id);
    }

    public void Load(Stream stream)
    {
      HtmlDocument document = new AgilityHtmlParser().ParseDocument(stream);

      // The field is set directly rather than through DocumentElement. OwnerDocument is then
      // repointed so the adopted root no longer refers to the temporary parser document.
      this.documentElement = document.DocumentElement;
      this.documentElement.OwnerDocument = this;
    }

    public void LoadHtml(string html)
    {
      HtmlDocument document = new AgilityHtmlParser().ParseDocumentFromText(html);

      this.documentElement = document.DocumentElement;
      this.documentElement.OwnerDocument = this;
    }

    public HtmlNodeList SelectNodes(string xpath)
    {
      return this.documentElement.SelectNodes(xpath);
    }

    public HtmlNodeList SelectNodes(XPathExpression expr)
    {
      return this.documentElement.SelectNodes(expr);
    }

    public HtmlNode SelectSingleNode(string xpath)
    {
      return this.documentElement.SelectSingleNode(xpath);
    }

    public HtmlNode SelectSingleNode(XPathExpression expr)
    {
      return this.documentElement.SelectSingleNode(expr);
    }

    #endregion

    #region  Instance Fields 

    private string baseUri;

    private HtmlNode documentElement;

    #endregion
  }
}
