/*
 * Lets XPath queries run over the crawler's HTML tree by mapping each navigator position to an
 * HtmlNode plus an optional attribute index. Element, text, comment and attribute nodes are
 * exposed; namespaces are not, and every name has an empty prefix and namespace. Node moves go
 * through MoveToNode, which leaves the position unchanged when the target is missing. Clones share
 * the document and name table, so MoveTo and IsSamePosition can compare them.
 */
using System.Xml;
using System.Xml.XPath;

namespace Cyotek.Web.Crawler.Dom
{
  /// <summary>
  /// XPath navigator over the crawler's own HTML DOM: elements, their attributes, text and comments.
  /// </summary>
  public class HtmlDocumentNavigator : XPathNavigator
  {
    #region Fields

    private readonly HtmlDocument _document;

    private readonly XmlNameTable _nameTable;

    /// <summary>
    /// -1 while the navigator is on the node itself; otherwise the index of the current attribute
    /// in _currentNode.Attributes.
    /// </summary>
    private int _attributeIndex;

    private HtmlNode _currentNode;

    #endregion

    #region Constructors

    public HtmlDocumentNavigator(HtmlDocument document, HtmlNode currentNode)
    {
      this._document = document;
      this._currentNode = currentNode;
      this._attributeIndex = -1;
      // Navigators made by Clone share this name table rather than creating their own.
      this._nameTable = new NameTable();
    }

    private HtmlDocumentNavigator(HtmlDocumentNavigator other)
    {
      this._document = other._document;
      this._currentNode = other._currentNode;
      this._attributeIndex = other._attributeIndex;
      this._nameTable = other._nameTable;
    }

    #endregion

    #region Properties

    public override string BaseURI => this._document?.BaseUri ?? string.Empty;

    public HtmlNode CurrentNode => this._currentNode;

    /// <summary>
    /// Any node without children counts as empty, including text and comment nodes.
    /// </summary>
    public override bool IsEmptyElement => !this._currentNode.HasChildNodes;

    public override string LocalName => this.Name;

    public override string Name
    {
      get
      {
        string result;

        if (this._attributeIndex != -1)
        {
          result = this._currentNode.Attributes[this._attributeIndex].Name;
        }
        else
        {
          // Text, comment and root positions have no name, so XPath name tests never match them.
          result = this.NodeType == XPathNodeType.Element ? this._currentNode.Name : string.Empty;
        }

        return result ?? string.Empty;
      }
    }

    public override string NamespaceURI => string.Empty;

    public override XmlNameTable NameTable => this._nameTable;

    public override XPathNodeType NodeType
    {
      get
      {
        XPathNodeType result;

        if (this._attributeIndex != -1)
        {
          result = XPathNodeType.Attribute;
        }
        else if (this._currentNode.Parent == null)
        {
          // A parentless node is the root whatever its own node type, and MoveToRoot climbs to
          // exactly that node.
          result = XPathNodeType.Root;
        }
        else
        {
          switch (this._currentNode.NodeType)
          {
            case Dom.NodeType.Text:
              result = XPathNodeType.Text;
              break;

            case Dom.NodeType.Comment:
              result = XPathNodeType.Comment;
              break;

            default:
              result = XPathNodeType.Element;
              break;
          }
        }

        return result;
      }
    }

    public override string Prefix => string.Empty;

    public override string Value
    {
      get
      {
        string result;

        if (this._attributeIndex != -1)
        {
          result = this._currentNode.Attributes[this._attributeIndex].Value;
        }
        else
        {
          // Elements and the root report their inner text, so the value of a div is all the text
          // beneath it.
          result = this._currentNode.NodeType == Dom.NodeType.Text ? this._currentNode.TextContent : this._currentNode.InnerText;
        }

        return result ?? string.Empty;
      }
    }

    #endregion

    #region Methods

    public override XPathNavigator Clone()
    {
      return new HtmlDocumentNavigator(this);
    }

    public override bool IsSamePosition(XPathNavigator other)
    {
      // A navigator of another type never shares a position; for this type both the node reference
      // and the attribute index must match.
      return other is HtmlDocumentNavigator navigator && navigator._currentNode == this._currentNode && navigator._attributeIndex == this._attributeIndex;
    }

    public override bool MoveTo(XPathNavigator other)
    {
      bool result;

      // A navigator over another document is refused, and the position stays as it was.
      result = other is HtmlDocumentNavigator navigator && navigator._document == this._document;

      if (result)
      {
        HtmlDocumentNavigator source = (HtmlDocumentNavigator)other;

        this._currentNode = source._currentNode;
        this._attributeIndex = source._attributeIndex;
      }

      return result;
    }

    public override bool MoveToFirstAttribute()
    {
      bool result;

      // Fails when already on an attribute or when the node has none.
      result = this._attributeIndex == -1 && this._currentNode.HasAttributes;

      if (result)
      {
        this._attributeIndex = 0;
      }

      return result;
    }

    public override bool MoveToFirstChild()
    {
      // Attributes have no children, so this fails while on one.
      return this._attributeIndex == -1 && this.MoveToNode(this._currentNode.FirstChild);
    }

    public override bool MoveToFirstNamespace(XPathNamespaceScope namespaceScope)
    {
      // Namespace nodes are never exposed.
      return false;
    }

    public override bool MoveToId(string id)
    {
      // A navigator without a document, or an id with no element, gives false and does not move.
      return this.MoveToNode(this._document?.GetElementById(id));
    }

    public override bool MoveToNext()
    {
      return this._attributeIndex == -1 && this.MoveToNode(this._currentNode.NextSibling);
    }

    public override bool MoveToNextAttribute()
    {
      bool result;

      // Example: with three attributes, index 1 moves to 2, but index 2 fails because 2 is not
      // below 3 - 1; on the element itself it fails at once.
      result = this._attributeIndex != -1 && this._attributeIndex < this._currentNode.Attributes.Count - 1;

      if (result)
      {
        this._attributeIndex++;
      }

      return result;
    }

    public override bool MoveToNextNamespace(XPathNamespaceScope namespaceScope)
    {
      return false;
    }

    public override bool MoveToParent()
    {
      bool result;

      if (this._attributeIndex != -1)
      {
        // An attribute's parent is the element owning it, so only the index is cleared.
        this._attributeIndex = -1;
        result = true;
      }
      else
      {
        result = this.MoveToNode(this._currentNode.Parent);
      }

      return result;
    }

    public override bool MoveToPrevious()
    {
      return this._attributeIndex == -1 && this.MoveToNode(this._currentNode.PreviousSibling);
    }

    public override void MoveToRoot()
    {
      this._attributeIndex = -1;

      // Climbs Parent links to the topmost node, the one NodeType reports as Root.
      while (this._currentNode.Parent != null)
      {
        this._currentNode = this._currentNode.Parent;
      }
    }

    /// <summary>
    /// A query that gives no node-set (a number or a string) selects no nodes.
    /// </summary>
    public override XPathNodeIterator Select(XPathExpression expr)
    {
      // The replacement expression, self::node() filtered by false(), matches no node, so the base
      // Select returns an empty iterator.
      return base.Select(expr.ReturnType == XPathResultType.NodeSet ? expr : XPathCache.GetPermanent("self::node()[false()]"));
    }

    private bool MoveToNode(HtmlNode node)
    {
      bool result;

      // A null target, such as a missing sibling, leaves both node and attribute index unchanged;
      // a real target also leaves any attribute.
      result = node != null;

      if (result)
      {
        this._currentNode = node;
        this._attributeIndex = -1;
      }

      return result;
    }

    #endregion
  }
}
