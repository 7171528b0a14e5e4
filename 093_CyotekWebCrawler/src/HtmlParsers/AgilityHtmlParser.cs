/*
 * Converts HTML from a stream or a string into the crawler's own Dom tree by loading it with
 * HtmlAgilityPack and then copying the resulting node tree. Before each load, the parse methods
 * take one entry out of HtmlAgilityPack's static ElementsFlags table and add it back afterwards,
 * so the change lasts only for that load. TranslateNode and TranslateNodes call each other to copy
 * every node, and TranslateAttributes copies the attribute lists. Empty child or attribute lists
 * become null rather than empty collections. The document-level methods wrap the translated root
 * in a Dom.HtmlDocument.
 */
using System.IO;
using System.Text;
using HtmlAgilityPack;

namespace Cyotek.Web.Crawler.HtmlParsers
{
  internal sealed class AgilityHtmlParser : Dom.IHtmlParser
  {
    #region Implemented Interfaces

    #region IHtmlParser

    /// <summary>
    /// The whole translated tree, rooted at HtmlAgilityPack's document node, becomes the
    /// DocumentElement.
    /// </summary>
    public Dom.HtmlDocument ParseDocument(Stream stream, Encoding encoding)
    {
      return new Dom.HtmlDocument {DocumentElement = this.ParseFragment(stream, encoding)};
    }

    public Dom.HtmlDocument ParseDocumentFromText(string html)
    {
      return new Dom.HtmlDocument {DocumentElement = this.ParseFragmentFromText(html)};
    }

    /// <summary>
    /// Falls back to UTF-8 when the caller gives no encoding.
    /// </summary>
    public Dom.HtmlDocument ParseDocument(Stream stream)
    {
      return this.ParseDocument(stream, Encoding.UTF8);
    }

    public Dom.HtmlNode ParseFragment(Stream stream, Encoding encoding)
    {
      HtmlAgilityPack.HtmlDocument document;
      HtmlElementFlag flag;
      bool scriptExtracted;

      // ElementsFlags is a static table that every HtmlAgilityPack parse shares. If it has a
      // 'script' entry, the entry is saved and removed so this load runs without those flags.
      scriptExtracted = HtmlNode.ElementsFlags.TryGetValue("script", out flag);
      if (scriptExtracted)
      {
        HtmlNode.ElementsFlags.Remove("script");
      }
      else
      {
        // A zero flag means nothing is added back below. This holds whether the flag was found as
        // zero or set here.
        flag = 0;
      }

      document = new HtmlAgilityPack.HtmlDocument();
      document.Load(stream, encoding);

      // Puts the saved entry back after loading, so the shared table ends as it was found.
      if (flag != 0)
      {
        HtmlNode.ElementsFlags.Add("script", flag);
      }

      // Translation starts at the document node with no parent, so the returned node is the root
      // of the copy.
      return this.TranslateNode(null, document.DocumentNode);
    }

    public Dom.HtmlNode ParseFragmentFromText(string html)
    {
      HtmlAgilityPack.HtmlDocument document;
      HtmlElementFlag flag;
      bool scriptExtracted;

      // Same save, remove and restore sequence as the stream overload, but applied to the 'style'
      // entry of the shared table.
      scriptExtracted = HtmlNode.ElementsFlags.TryGetValue("style", out flag);
      if (scriptExtracted)
      {
        HtmlNode.ElementsFlags.Remove("style");
      }
      else
      {
        flag = 0;
      }

      document = new HtmlAgilityPack.HtmlDocument();
      document.LoadHtml(html);

      if (flag != 0)
      {
        HtmlNode.ElementsFlags.Add("style", flag);
      }

      return this.TranslateNode(null, document.DocumentNode);
    }

    public Dom.HtmlNode ParseFragment(Stream stream)
    {
      return this.ParseFragment(stream, Encoding.UTF8);
    }

    #endregion

    #endregion

    #region Methods

    /// <summary>
    /// Any HtmlAgilityPack node type other than these four becomes Unknown.
    /// </summary>
    private Dom.NodeType GetNodeType(HtmlNodeType nodeType)
    {
      Dom.NodeType type;

      switch (nodeType)
      {
        case HtmlNodeType.Document:
          type = Dom.NodeType.Document;
          break;
        case HtmlNodeType.Element:
          type = Dom.NodeType.Element;
          break;
        case HtmlNodeType.Text:
          type = Dom.NodeType.Text;
          break;
        case HtmlNodeType.Comment:
          type = Dom.NodeType.Comment;
          break;

        default:
          type = Dom.NodeType.Unknown;
          break;
      }

      return type;
    }

    private Dom.HtmlAttribute TranslateAttribute(Dom.HtmlNode node, HtmlAgilityPack.HtmlAttribute attribute)
    {
      return new Dom.HtmlAttribute(node)
      {
        Name = attribute.Name,
        OriginalName = attribute.OriginalName,
        Value = attribute.Value
      };
    }

    /// <summary>
    /// Returns null instead of an empty collection when there are no attributes, so readers of
    /// Attributes must check for null.
    /// </summary>
    private Dom.HtmlAttributeCollection TranslateAttributes(Dom.HtmlNode node, HtmlAgilityPack.HtmlAttributeCollection attributes)
    {
      Dom.HtmlAttributeCollection collection;

      if (attributes != null && attributes.Count != 0)
      {
        collection = new Dom.HtmlAttributeCollection(node);

        foreach (HtmlAgilityPack.HtmlAttribute attribute in attributes)
        {
          collection.Add(this.TranslateAttribute(node, attribute));
        }
      }
      else
      {
        collection = null;
      }

      return collection;
    }

    /// <summary>
    /// Copies one node and, through TranslateNodes, its whole subtree. Here node is the new parent
    /// and antNode is the source.
    /// </summary>
    private Cyotek.Web.Crawler.Dom.HtmlNode TranslateNode(Cyotek.Web.Crawler.Dom.HtmlNode node, HtmlAgilityPack.HtmlNode antNode)
    {
      Dom.HtmlNode boldNode;

      boldNode = new Dom.HtmlNode(node)
      {
        Name = antNode.Name,
        OriginalName = antNode.OriginalName,
        NodeType = this.GetNodeType(antNode.NodeType),
        StreamPosition = antNode.StreamPosition,
        IsClosed = antNode.Closed
      };

      // Only text nodes get TextContent. An element's text stays in its child text nodes.
      if (antNode.NodeType == HtmlNodeType.Text)
      {
        boldNode.TextContent = antNode.InnerText;
      }

      if (antNode.Attributes != null)
      {
        boldNode.Attributes = this.TranslateAttributes(boldNode, antNode.Attributes);
      }

      // Recursion stops at leaves because HasChildNodes is false there, which leaves ChildNodes
      // null.
      if (antNode.HasChildNodes)
      {
        boldNode.ChildNodes = this.TranslateNodes(boldNode, antNode.ChildNodes);
      }

      return boldNode;
    }

    private Cyotek.Web.Crawler.Dom.HtmlNodeCollection TranslateNodes(Cyotek.Web.Crawler.Dom.HtmlNode node, HtmlAgilityPack.HtmlNodeCollection nodes)
    {
      Cyotek.Web.Crawler.Dom.HtmlNodeCollection collection;

      if (nodes != null && nodes.Count != 0)
      {
        // The parent passed in owns the collection, and each child is translated with that same
        // parent. For example, a div with two text children yields a two-item collection whose
        // items both point at the div.
        collection = new Cyotek.Web.Crawler.Dom.HtmlNodeCollection(node);

        foreach (HtmlAgilityPack.HtmlNode child in nodes)
        {
          collection.Add(this.TranslateNode(node, child));
        }
      }
      else
      {
        collection = null;
      }

      return collection;
    }

    #endregion
  }
}
