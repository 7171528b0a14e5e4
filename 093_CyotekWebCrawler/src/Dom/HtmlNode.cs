/*
 * An element or text node in an HTML tree that can be queried with XPath. Child and attribute
 * collections are created lazily and bound to this node. HtmlNodeCollection keeps each child's
 * Parent and Index up to date, and the sibling properties read that Index. Only a root node stores
 * its owner document; every other node finds it by walking up to the root. The HTML and text
 * properties serialise the node through HtmlNodeWriter into a pooled StringBuilder.
 */
using System;
using System.IO;
using System.Xml.XPath;

namespace Cyotek.Web.Crawler.Dom
{
  public class HtmlNode : IXPathNavigable
  {
    #region Fields

    private HtmlAttributeCollection _attributes;

    private HtmlNodeCollection _childNodes;

    /// <summary>
    /// Position within the parent's ChildNodes, kept by HtmlNodeCollection; it is -1 while the node
    /// sits in no collection.
    /// </summary>
    private int _index;

    private bool _isClosed;

    private string _name;

    private NodeType _nodeType;

    private string _originalName;

    private HtmlDocument _ownerDocument;

    private HtmlNode _parentNode;

    private int _streamPosition;

    private string _textContent;

    #endregion

    #region Constructors

    public HtmlNode()
    {
      _index = -1;
      _nodeType = NodeType.Element;
    }

    public HtmlNode(HtmlNode parent)
      : this()
    {
      _parentNode = parent;
    }

    #endregion

    #region Properties

    public HtmlAttributeCollection Attributes
    {
      // Created on first read and bound to this node, so the collection knows which node owns it.
      get => _attributes ?? (_attributes = new HtmlAttributeCollection(this));
      set => _attributes = value;
    }

    public HtmlNodeCollection ChildNodes
    {
      get => _childNodes ?? (_childNodes = new HtmlNodeCollection(this));
      set => _childNodes = value;
    }

    public HtmlNode FirstChild => this.HasChildNodes ? _childNodes[0] : null;

    /// <summary>
    /// Reads the field rather than the property, so checking does not allocate an empty collection.
    /// </summary>
    public bool HasAttributes => _attributes != null && _attributes.Count != 0;

    public bool HasChildNodes => _childNodes != null && _childNodes.Count != 0;

    public string Id => this.GetAttributeValue("id");

    public int Index
    {
      get => _index;
      protected internal set => _index = value;
    }

    public string InnerHtml => this.CreateHtml(HtmlNodeWriterOption.Inner);

    public string InnerText => this.CreateHtml(HtmlNodeWriterOption.Text);

    public bool IsClosed
    {
      get => _isClosed;
      set => _isClosed = value;
    }

    public HtmlNode LastChild => this.HasChildNodes ? _childNodes[_childNodes.Count - 1] : null;

    public string Name
    {
      get => _name;
      set => _name = value;
    }

    public HtmlNode NextSibling
    {
      get
      {
        HtmlNode result;

        if (_parentNode != null)
        {
          HtmlNodeCollection nodes;

          nodes = _parentNode.ChildNodes;
          // Null for the last child or an unset index; for example, with three children, index 2
          // gives 2 >= 2 and so null.
          if (_index < 0 || _index >= nodes.Count - 1)
          {
            result = null;
          }
          else
          {
            result = nodes[_index + 1];
          }
        }
        else
        {
          result = null;
        }

        return result;
      }
    }

    public NodeType NodeType
    {
      get => _nodeType;
      set => _nodeType = value;
    }

    public string OriginalName
    {
      // Falls back to Name when no original spelling was recorded.
      get => _originalName ?? _name;
      set => _originalName = value;
    }

    public string OuterHtml => this.CreateHtml(HtmlNodeWriterOption.Outer);

    public HtmlDocument OwnerDocument
    {
      get
      {
        HtmlDocument result;

        // Only a node without a parent returns its own stored document; any other node climbs to
        // the root and takes the root's value.
        if (_parentNode == null)
        {
          result = _ownerDocument;
        }
        else
        {
          result = null;

          for (HtmlNode node = this; node != null; node = node.Parent)
          {
            if (node.Parent == null)
            {
              result = node.OwnerDocument;
            }
          }
        }

        return result;
      }
      internal set => _ownerDocument = value;
    }

    public HtmlNode Parent
    {
      get => _parentNode;
      internal set => _parentNode = value;
    }

    public HtmlNode PreviousSibling
    {
      get
      {
        HtmlNode result;

        if (_parentNode != null)
        {
          HtmlNodeCollection nodes;

          nodes = _parentNode.ChildNodes;
          if (_index <= 0 || _index >= nodes.Count)
          {
            result = null;
          }
          else
          {
            result = nodes[_index - 1];
          }
        }
        else
        {
          result = null;
        }

        return result;
      }
    }

    public int StreamPosition
    {
      get => _streamPosition;
      set => _streamPosition = value;
    }

    public string TextContent
    {
      get
      {
        string result;

        // Text nodes return their stored text, and an element whose only child is a text node
        // returns that child's text directly. Any other element is serialised through InnerText; a
        // null result becomes an empty string.
        switch (_nodeType)
        {
          case NodeType.Text:
            result = _textContent;
            break;
          default:
            if (!this.HasChildNodes)
            {
              result = string.Empty;
            }
            else if (_childNodes.Count == 1)
            {
              switch (_childNodes[0].NodeType)
              {
                case NodeType.Text:
                  result = _childNodes[0].TextContent;
                  break;
                default:
                  result = this.InnerText;
                  break;
              }
            }
            else
            {
              result = this.InnerText;
            }
            break;
        }

        return result ?? string.Empty;
      }
      set => _textContent = value;
    }

    #endregion

    #region Methods

    public HtmlDocumentNavigator CreateNavigator() => new HtmlDocumentNavigator(this.OwnerDocument, this);

    public string GetAttributeValue(string name)
    {
      return this.GetAttributeValue(name, null);
    }

    /// <summary>
    /// Matches Name case-insensitively and returns the first hit, or defaultValue when the node has
    /// no attributes or none match; it never creates the collection.
    /// </summary>
    public string GetAttributeValue(string name, string defaultValue)
    {
      string result;

      result = defaultValue;

      if (_attributes != null)
      {
        if (_attributes.Count > 0)
        {
          int i;

          for (i = 0; i < _attributes.Count; i++)
          {
            HtmlAttribute item;

            item = _attributes[i];
            if (string.Equals(item.Name, name, StringComparison.OrdinalIgnoreCase))
            {
              result = item.Value;
              break;
            }
          }
        }
      }

      return result;
    }

    /// <summary>
    /// The string is turned into a compiled expression through XPathCache before the shared
    /// overload runs.
    /// </summary>
    public HtmlNodeList SelectNodes(string xpath) => this.SelectNodes(XPathCache.GetCompiled(xpath));

    public HtmlNodeList SelectNodes(XPathExpression expr)
    {
      HtmlNodeList result;

      if (expr == null)
      {
        throw new ArgumentNullException(nameof(expr));
      }

      result = new HtmlNodeList();

      // The navigator is built on the owner document and positioned at this node; each match is
      // unwrapped back to its HtmlNode.
      XPathNodeIterator nodeIterator = this.CreateNavigator().Select(expr);

      while (nodeIterator.MoveNext())
      {
        result.Add(((HtmlDocumentNavigator)nodeIterator.Current).CurrentNode);
      }

      return result;
    }

    public HtmlNode SelectSingleNode(string xpath) => this.SelectSingleNode(XPathCache.GetCompiled(xpath));

    public HtmlNode SelectSingleNode(XPathExpression expr)
    {
      HtmlNode result;

      if (expr == null)
      {
        throw new ArgumentNullException(nameof(expr));
      }

      XPathNodeIterator nodeIterator = this.CreateNavigator().Select(expr);

      // Only the first match is taken, and null is returned when the query matches nothing.
      if (nodeIterator.MoveNext())
      {
        result = ((HtmlDocumentNavigator)nodeIterator.Current).CurrentNode;
      }
      else
      {
        result = null;
      }

      return result;
    }

    public override string ToString() => this.OuterHtml;

    XPathNavigator IXPathNavigable.CreateNavigator() => this.CreateNavigator();

    private string CreateHtml(HtmlNodeWriterOption options)
    {
      System.Text.StringBuilder builder;

      // The StringWriter is disposed before Trim runs, and the builder goes back to the cache
      // through ToStringAndRelease.
      builder = Cyotek.StringBuilderCache.Acquire(16);
      using (StringWriter writer = new StringWriter(builder))
      {
        HtmlNodeWriter nodeWriter;

        nodeWriter = new HtmlNodeWriter();
        nodeWriter.Write(this, writer, options);
      }

      builder.Trim();

      return Cyotek.StringBuilderCache.ToStringAndRelease(builder);
    }

    #endregion
  }
}
