/*
 * Serialises an HtmlNode tree to a TextWriter, or to a Stream through a UTF-8 StreamWriter, by
 * mutual recursion. WriteOuterNode emits an element's opening tag, defers to WriteInnerNode for
 * its content, then emits the closing tag. WriteInnerNode walks child nodes back through
 * WriteOuterNode and writes text and comments. The option passed in travels unchanged down the
 * whole tree. With Text, tags and comments are dropped, and each non-empty text node is followed
 * by a newline or a space chosen by its parent element's name.
 */
using System;
using System.IO;

namespace Cyotek.Web.Crawler.Dom
{
  public class HtmlNodeWriter
  {
    #region  Methods 

    public void Write(HtmlNode htmlNode, Stream stream)
    {
      this.Write(htmlNode, stream, HtmlNodeWriterOption.Outer);
    }

    public void Write(HtmlNode htmlNode, Stream stream, HtmlNodeWriterOption option)
    {
      // Disposing the StreamWriter flushes it and also closes the caller's stream.
      using (TextWriter writer = new StreamWriter(stream, System.Text.Encoding.UTF8))
      {
        this.Write(htmlNode, writer, option);
      }
    }
    public void Write(HtmlNode htmlNode, TextWriter writer)
    {
      this.Write(htmlNode, writer, HtmlNodeWriterOption.Outer);
    }

    public void Write(HtmlNode htmlNode, TextWriter writer, HtmlNodeWriterOption option)
    {
      if (htmlNode == null)
      {
        throw new ArgumentNullException(nameof(htmlNode));
      }

      if (writer == null)
      {
        throw new ArgumentNullException(nameof(writer));
      }

      switch (option)
      {
        // All starts at WriteOuterNode, so the given node's own tags are written; Outer and Text
        // start at WriteInnerNode, so only its content is written.
        case HtmlNodeWriterOption.All:
          this.WriteOuterNode(htmlNode, writer, option);
          break;
        case HtmlNodeWriterOption.Outer:
        case HtmlNodeWriterOption.Text:
          this.WriteInnerNode(htmlNode, writer, option);
          break;
        default:
          throw new ArgumentOutOfRangeException(nameof(option));
      }
    }

    private void WriteOuterNode(HtmlNode node, TextWriter writer, HtmlNodeWriterOption option)
    {
      if (node.NodeType == NodeType.Element)
      {
        if (option != HtmlNodeWriterOption.Text)
        {
          writer.Write('<');
          writer.Write(node.Name);

          if (node.HasAttributes)
          {
            foreach (HtmlAttribute attribute in node.Attributes)
            {
              writer.Write(' ');
              writer.Write(attribute.Name);

              // An attribute whose value is null, empty or whitespace is written as a bare name,
              // such as disabled; otherwise the value is HTML-encoded inside double quotes.
              if (!string.IsNullOrWhiteSpace(attribute.Value))
              {
                writer.Write('=');
                writer.Write('"');
                writer.Write(WebEncoding.HtmlEncode(attribute.Value));
                writer.Write('"');
              }
            }
          }

          writer.Write('>');
        }
      }

      // Non-element nodes such as text, comments or the document node reach here with no tags
      // around them.
      this.WriteInnerNode(node, writer, option);

      if (node.NodeType == NodeType.Element && option != HtmlNodeWriterOption.Text)
      {
        writer.Write('<');
        writer.Write('/');
        writer.Write(node.Name);
        writer.Write('>');
      }
    }

    private void WriteInnerNode(HtmlNode node, TextWriter writer, HtmlNodeWriterOption option)
    {
      switch (node.NodeType)
      {
        case NodeType.Document:
        case NodeType.Element:
          if (node.HasChildNodes)
          {
            HtmlNodeCollection childNodes = node.ChildNodes;

            for (int i = 0; i < childNodes.Count; i++)
            {
              this.WriteOuterNode(childNodes[i], writer, option);
            }
          }
          break;

        case NodeType.Text:
          if (option == HtmlNodeWriterOption.Text)
          {
            string text = node.TextContent;

            if (!string.IsNullOrEmpty(text))
            {
              // Text that IsBlank reports as blank is passed through CollapseWhitespace; other
              // text is written unchanged.
              writer.Write(StringExtensions2.IsBlank(text) ? StringExtensions2.CollapseWhitespace(text) : text);

              this.WriteParentPadding(writer, node.Parent?.Name);
            }
          }
          else
          {
            // Outside Text mode, text content is written without encoding.
            writer.Write(node.TextContent);
          }

          break;

        case NodeType.Comment:
          if (option != HtmlNodeWriterOption.Text)
          {
            writer.Write("<!--");
            writer.Write(node.TextContent);
            writer.Write("-->");
          }
          break;

        default:
          // Any node type other than document, element, text or comment stops the whole write with
          // an exception.
          throw new NotImplementedException(node.NodeType.ToString());
      }
    }

    private void WriteParentPadding(TextWriter writer, string parentName)
    {
      // For example, text directly inside a p or td is followed by a newline, while text inside a
      // span gets a space. A missing parent name also gives a space, and names are compared
      // case-sensitively, so "P" counts as non-structural.
      writer.Write(this.IsStructural(parentName) ? '\n' : ' ');
    }

    private bool IsStructural(string name)
    {
      return name == "body"
             || name == "caption"
             || name == "colgroup"
             || name == "dd"
             || name == "div"
             || name == "dl"
             || name == "dt"
             || name == "h1"
             || name == "h2"
             || name == "h3"
             || name == "h4"
             || name == "h5"
             || name == "h6"
             || name == "head"
             || name == "html"
             || name == "li"
             || name == "ol"
             || name == "option"
             || name == "p"
             || name == "pre"
             || name == "table"
             || name == "tbody"
             || name == "td"
             || name == "tfoot"
             || name == "th"
             || name == "thead"
             || name == "tr"
             || name == "ul";
    }

    #endregion
  }
}
