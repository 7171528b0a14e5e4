/*
 * Converts a WinForms HTML document, which is backed by the MSHTML COM DOM, into the crawler's own
 * HtmlDocument tree. ConvertDocument picks a root element and passes it to
 * ConvertElementToDocument. That method unwraps the element's COM node and starts a recursive
 * walk: AddNode names each node, then either copies its text or descends through AddChildren and
 * AddAttributes. COM collections and items read during the walk are released in finally blocks
 * once they have been read.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using mshtml;
using Cyotek.Web.Crawler.Dom;
using HtmlDocument = Cyotek.Web.Crawler.Dom.HtmlDocument;
using IHTMLDOMNode = mshtml.IHTMLDOMNode;

namespace Cyotek.Web.Crawler.DomProvider.InternetExplorer
{
  internal sealed class MshtmlDomConverter
  {
    #region Public Methods

    public HtmlDocument ConvertDocument(global::System.Windows.Forms.HtmlDocument document)
    {
      HtmlDocument result;

      // Prefers a single html root element. If there is none, or more than one, it falls back to
      // the body; a null document or missing body yields null.
      if (document?.GetElementsByTagName("html") is HtmlElementCollection htmlElements && htmlElements.Count == 1)
      {
        result = ConvertElementToDocument(htmlElements[0]);
      }
      else
      {
        result = document?.Body is { } bodyElement ? ConvertElementToDocument(bodyElement) : null;
      }

      return result;
    }

    public HtmlDocument ConvertElementToDocument(global::System.Windows.Forms.HtmlElement element)
    {
      HtmlDocument result = null;
      object domElement = element.DomElement;

      // use as instead cast, some weird element types don't support
      // the IHTMLDOMNode interface (f.e. style)
      // ReSharper disable once SuspiciousTypeConversion.Global
      IHTMLDOMNode domNode = domElement as IHTMLDOMNode;

      if (domNode != null)
      {
        try
        {
          result = new HtmlDocument
          {
            BaseUri = UriHelpers.ToRawString(element.Document.Url)
          };

          // The walk fills the document's DocumentElement in place rather than creating a new root
          // node.
          this.AddNode(domNode, result.DocumentElement);
        }
        finally
        {
          // domElement and domNode refer to the same COM object, so this one release covers the
          // interface cast as well.
          Marshal.ReleaseComObject(domElement);
        }
      }

      return result;
    }

    #endregion Public Methods

    #region Private Methods

    private void AddAttributes(IHTMLDOMNode currentNode, HtmlNode parentInfoNode)
    {
      // Computed once per node so the per-attribute filter below does not re-read the node name.
      bool isInput = currentNode.nodeName.Matches("input");
      IHTMLAttributeCollection attributes = null;

      try
      {
        attributes = (IHTMLAttributeCollection)currentNode.attributes;

        if (attributes is not null && attributes.length != 0)
        {
          for (int attributeIndex = 0; attributeIndex < attributes.length; attributeIndex++)
          {
            object item = null;

            try
            {
              // item takes its index by ref as an object, so the int is boxed into a local first.
              object index = attributeIndex;

              item = attributes.item(ref index);

              IHTMLDOMAttribute attribute = (IHTMLDOMAttribute)item;
              // ReSharper disable once SuspiciousTypeConversion.Global
              IHTMLDOMAttribute2 attribute2 = (IHTMLDOMAttribute2)item;

              string attributeName = attribute2.name;

              string value;

              try
              {
                // Reading some attribute values throws a COMException; such attributes get an
                // empty value rather than aborting the node.
                value = attribute2.value;
              }
              catch (COMException)
              {
                value = string.Empty;
              }

              // Only attributes present in the markup are copied. For input elements, one extra
              // attribute name is also kept unless its value matches a string looked up from the
              // table.
              if (attribute.specified || (isInput && attributeName.Matches("#\"happy-script\"") && !value.Matches(EmbeddedStringTable.LookupString(19115))))
              {
                parentInfoNode.Attributes.Add(attributeName, value);
              }
            }
            finally
            {
              Marshal.ReleaseComObject(item);
            }
          }
        }
      }
      finally
      {
        if (attributes != null)
        {
          Marshal.ReleaseComObject(attributes);
        }
      }
    }

    private void AddChildren(IHTMLDOMNode currentNode, HtmlNode parentInfoNode)
    {
      if (currentNode.hasChildNodes())
      {
        IHTMLDOMChildrenCollection domChildren = null;

        try
        {
          domChildren = (IHTMLDOMChildrenCollection)currentNode.childNodes;

          if (domChildren is not null && domChildren.length != 0)
          {
            for (int i = 0; i < domChildren.length; i++)
            {
              object childDomNode = null;

              try
              {
                childDomNode = domChildren.item(i);

                // Children that do not expose IHTMLDOMNode are skipped but still released.
                if (childDomNode is IHTMLDOMNode domeNode)
                {
                  // The type is set before recursing because AddNode reads it to decide between
                  // copying text and descending.
                  HtmlNode node = new(parentInfoNode)
                  {
                    NodeType = (NodeType)(byte)domeNode.nodeType
                  };

                  this.AddNode(domeNode, node);

                  // Each child is appended after its own subtree is built, so siblings keep DOM
                  // order.
                  parentInfoNode.ChildNodes.Add(node);
                }
              }
              finally
              {
                Marshal.ReleaseComObject(childDomNode);
              }
            }
          }
        }
        finally
        {
          if (domChildren != null)
          {
            Marshal.ReleaseComObject(domChildren);
          }
        }
      }
    }

    private void AddNode(IHTMLDOMNode node, HtmlNode parentInfoNode)
    {
      // For example, an MSHTML node name of DIV is stored as div.
      parentInfoNode.Name = node.nodeName.ToLowerInvariant();

      if (parentInfoNode.NodeType == NodeType.Text || parentInfoNode.NodeType == NodeType.Comment)
      {
        parentInfoNode.TextContent = node.nodeValue;
      }
      else
      {
        // Children are converted before attributes. NodeType is then set from the COM node, which
        // also covers the root, whose type is not assigned by ConvertElementToDocument.
        this.AddChildren(node, parentInfoNode);

        this.AddAttributes(node, parentInfoNode);

        parentInfoNode.NodeType = (NodeType)(byte)node.nodeType;
      }
    }

    #endregion Private Methods
  }
}
