/*
 * Copies an Internet Explorer (mshtml) DOM, reached through a WinForms HtmlDocument or
 * HtmlElement, into the crawler's own HtmlDocument and HtmlNode tree. ConvertDocument picks the
 * root (a lone frameset, else the body). ConvertElement unwraps that root's COM node and seeds a
 * new document whose base URI is the page URL. CopyNode then recurses through CopyAttributes and
 * CopyChildren. The COM collections and items fetched along the way are released in finally
 * blocks, so a throw partway through a copy still frees what was already acquired.
 */
using System.Runtime.InteropServices;
using Cyotek.Web.Crawler.Dom;
using mshtml;

namespace Cyotek.Web.Crawler.DomProvider.InternetExplorer
{
  internal sealed class DomConverter
  {
    public HtmlDocument ConvertDocument(System.Windows.Forms.HtmlDocument source)
    {
      // Stays null when source is null, or when there is neither exactly one frameset nor a body.
      HtmlDocument document = null;

      if (source != null)
      {
        System.Windows.Forms.HtmlElementCollection framesets = source.GetElementsByTagName("frameset");

        // Exactly one frameset is required; a page with several framesets falls through to the
        // body.
        if (framesets.Count == 1)
        {
          // if frames then document is the main page, not the contents page
          document = ConvertElement(framesets[0]);
        }
        else if (source.Body != null)
        {
          document = ConvertElement(source.Body);
        }
      }

      return document;
    }

    public HtmlDocument ConvertElement(System.Windows.Forms.HtmlElement source)
    {
      mshtml.IHTMLDOMNode rootElement;
      object domObject;
      HtmlDocument document;

      document = null;

      // The raw DomElement is kept apart from the cast so that it can be released in the finally;
      // an element that is not an IHTMLDOMNode yields a null document.
      domObject = source.DomElement;
      rootElement = domObject as mshtml.IHTMLDOMNode;

      if (rootElement != null)
      {
        try
        {
          document = new HtmlDocument { BaseUri = UriHelpers.ToRawString(source.Document.Url) };

          // The source root's name, type, attributes and subtree are written onto the new
          // document's existing DocumentElement.
          CopyNode(rootElement, document.DocumentElement);
        }
        finally
        {
          Marshal.ReleaseComObject(domObject);
        }
      }

      return document;
    }

    private void CopyAttributes(IHTMLDOMNode source, HtmlNode target)
    {
      // Anchor elements are flagged so that their href can be kept below even when mshtml does not
      // mark it as specified.
      var isTag = source.nodeName.Matches("a");
      IHTMLAttributeCollection attributes = null;

      try
      {
        attributes = (IHTMLAttributeCollection)source.attributes;

        if (attributes != null && attributes.length > 0)
        {
          for (var i = 0; i < attributes.length; ++i)
          {
            // item takes its index by ref as an object, hence the boxed copy of i.
            object itemIndex = i;
            object item = attributes.item(ref itemIndex);
            // Both casts view the same item: IHTMLDOMAttribute supplies the specified flag, and
            // IHTMLDOMAttribute2 supplies the name and value.
            var attributeInterface = (IHTMLDOMAttribute)item;
            var attribute = (IHTMLDOMAttribute2)item;

            try
            {
              // An attribute is kept if the page specified it; on an anchor, href is also kept
              // when not specified, unless its value matches "#".
              var attributeName = attribute.name;
              string attributeValue;

              try
              {
                attributeValue = attribute.value;
              }
              catch (COMException)
              {
                // HACK: If document is forbidden, we can't get these attributes
                attributeValue = string.Empty;
              }

              // otherwise includes a load of random attributes, which are dumb anyway
              if (attributeInterface.specified || (isTag && attributeName.Matches("href") && !attributeValue.Matches("#")))
              {
                target.Attributes.Add(attributeName, attributeValue);
              }
            }
            finally
            {
              // Released on every iteration, so a failed read of one attribute does not leak its
              // item.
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

    private void CopyChildren(IHTMLDOMNode source, HtmlNode target)
    {
      if (source.hasChildNodes())
      {
        IHTMLDOMChildrenCollection values = null;

        try
        {
          values = (IHTMLDOMChildrenCollection)source.childNodes;

          if (values != null)
          {
            if (values.length > 0)
            {
              for (var i = 0; i < values.length; i++)
              {
                object item = values.item(i);
                // Children that are not IHTMLDOMNode are skipped but still released in the
                // finally.
                var childNode = item as IHTMLDOMNode;

                try
                {
                  if (childNode != null)
                  {
                    // The parent is given at construction, and CopyNode fills in the child's name,
                    // type and content before it is attached to target.
                    var node = new HtmlNode(target) { NodeType = (Dom.NodeType)childNode.nodeType };

                    CopyNode(childNode, node);

                    target.ChildNodes.Add(node);
                  }
                }
                finally
                {
                  Marshal.ReleaseComObject(item);
                }
              }
            }
          }
        }
        finally
        {
          if (values != null)
          {
            Marshal.ReleaseComObject(values);
          }
        }
      }
    }

    private void CopyNode(IHTMLDOMNode source, HtmlNode target)
    {
      // Lower-cased invariantly, so for example "DIV" becomes "div".
      target.Name = source.nodeName.ToLowerInvariant();
      // The DOM's numeric nodeType is cast directly, so Dom.NodeType values map one to one onto it
      // (for example 3 for text, 8 for comment).
      target.NodeType = (Dom.NodeType)source.nodeType;

      CopyAttributes(source, target);

      // Text and comment nodes are leaves that keep only nodeValue; other nodes recurse, so call
      // depth follows the DOM's nesting depth.
      if (target.NodeType == Dom.NodeType.Text || target.NodeType == Dom.NodeType.Comment)
      {
        target.TextContent = source.nodeValue;
      }
      else
      {
        CopyChildren(source, target);
      }
    }
  }
}
