/*
 * Fills a crawled HTML page's LinkInfo entry with its title, description, last-modified value and
 * canonical link. LoadMetaTags reads the stream as filtered text and scans the string directly
 * instead of building a DOM. ExtractTag takes the text after the first matching opening tag.
 * ExtractMetaTag walks tags of one name until one carries a wanted attribute value, then returns
 * another of its attributes. The static helpers further down instead query a parsed HtmlDocument
 * with XPath-style selectors, and every extracted value passes through HtmlParser.Sanitize.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Cyotek.Net.Http;
using Cyotek.Web.Crawler.Dom;
using Cyotek.Web.Crawler.HtmlParsers;

namespace Cyotek.Web.Crawler.MetaProviders
{
  public sealed class HtmlMetaProvider : IMetaProvider
  {
    private static readonly string[] _supportedMimeTypes = {"text/html"};

    /// <summary>
    /// ExtractTitle tries these in order, and the first selector that matches a node wins.
    /// </summary>
    private static readonly string[] _titleTags =
    {
      "meta[@property='og:title']",
      "meta[@name='twitter:title']"
    };

    public string Author => "Cyotek";

    public string AuthorUri => "http://www.cyotek.com";

    public MetaProviderHint Hint => MetaProviderHint.Transient;

    public string Name => "Standard HTML Meta Provider";

    public string[] SupportedMimeTypes => _supportedMimeTypes;

    public void LoadMetaTags(WebCrawlerProject project, LinkInfo entry, Stream stream)
    {
      string doc;

      // The entry's encoding for this stream decides how the text is read. An empty result skips
      // all extraction and leaves the entry untouched.
      doc = StreamText.ReadFilteredText(entry.GetEncoding(stream), stream);

      if (!string.IsNullOrEmpty(doc))
      {
        string value;

        entry.DocumentTitle = ExtractTag(doc, "title");

        entry.Description = ExtractMetaTag(doc, "meta", "property", "og:description", "content");

        value = ExtractMetaTag(doc, "meta", "property", "og:updated_time", "content");

        // LastModified changes only when the page supplies og:updated_time, so any earlier value
        // is kept otherwise.
        if (!string.IsNullOrEmpty(value))
        {
          entry.LastModified = value;
        }

        // canonical via <link>
        value = ExtractMetaTag(doc, "link", "rel", "canonical", "href");

        if (!string.IsNullOrEmpty(value))
        {
          Uri canonicalUri;

          // The href is combined with the project's base URI so that it can be compared with
          // entry.Uri.
          canonicalUri = UriHelpers.CombineUri(project.GetBaseUri(), value);

          // A page that names itself as canonical gets no Canonical link. Otherwise the entry
          // points at the LinkMap item for that URI.
          if (entry.Uri != canonicalUri)
          {
            entry.Canonical = project.LinkMap[canonicalUri];
          }
        }
      }
    }

    /// <summary>
    /// Returns the text between the first matching tag's '&gt;' and the next '&lt;', or an empty
    /// string. For '&lt;title&gt;Home&lt;/title&gt;', the '&gt;' ends the opening tag and the
    /// '&lt;' starts the closing one, which gives 'Home'.
    /// </summary>
    private string ExtractTag(string doc, string s)
    {
      int i;
      string temp;

      i = 0;
      temp = string.Empty;

      while (i != -1)
      {
        i = doc.IndexOf("<" + s, i, StringComparison.OrdinalIgnoreCase);

        if (i != -1)
        {
          int start;

          start = doc.IndexOf('>', i);

          if (start != -1)
          {
            int end;

            end = doc.IndexOf('<', start + 1);

            // If no '<' follows, temp stays empty, but the loop still stops because a '>' was
            // found.
            if (end != -1)
            {
              temp = HtmlParser.Sanitize(doc.Substring(start + 1, end - (start + 1)));
            }

            break;
          }

          // With no '>' after the match, i moves forward one character so the next search starts
          // past this match. The loop ends once IndexOf returns -1.
          i++;
        }
      }

      return temp;
    }

    private string ExtractMetaTag(string doc, string tagName, string attributeName, string attributeValue, string contentAttributeName)
    {
      int i = 0;
      string value = string.Empty;

      while (i != -1)
      {
        i = doc.IndexOf("<" + tagName, i, StringComparison.OrdinalIgnoreCase);

        if (i != -1)
        {
          int j;

          j = doc.IndexOf('>', i);

          if (j != -1)
          {
            IDictionary<string, string> attributes;
            string text;
            string name;
            string content;

            // text covers the whole opening tag, from '<' to '>' inclusive, which is what the
            // attribute parser reads.
            text = doc.Substring(i, j - i + 1);
            attributes = HtmlAttributeParser.ParseAttributes(text);

            // A match needs all three conditions: the key attribute is present, its value is equal
            // ignoring case, and the content attribute is present.
            if (attributes.TryGetValue(attributeName, out name) && string.Equals(name, attributeValue, StringComparison.OrdinalIgnoreCase) && attributes.TryGetValue(contentAttributeName, out content))
            {
              value = HtmlParser.Sanitize(content);
              break;
            }

            // The search resumes from this tag's '>', so the next match is a later tag.
            i = j;
          }
          else
          {
            i++;
          }
        }
      }

      return value;
    }

    private static string ExtractDescription(HtmlDocument document)
    {
      return ExtractContentDescription(document, "property", "twitter:description");
    }

    private static string ExtractCanonical(HtmlDocument document)
    {
      return ExtractContentDescription(document, "rel", "alternate");
    }

    /// <summary>
    /// Returns a sanitized empty string when neither selector finds a node.
    /// </summary>
    private static string ExtractTitle(HtmlDocument document)
    {
      string value;

      value = string.Empty;

      for (int i = 0; i < _titleTags.Length; i++)
      {
        HtmlNode node;

        node = document.DocumentElement.SelectSingleNode(_titleTags[i]);

        if (node != null)
        {
          value = node.TextContent;
          break;
        }
      }

      return HtmlParser.Sanitize(value);
    }

    /// <summary>
    /// Returns the content attribute of the first meta element whose given attribute equals
    /// attributeValue ignoring case, or an empty string.
    /// </summary>
    private static string ExtractContentDescription(HtmlDocument document, string attributeTypeName, string attributeValue)
    {
      HtmlNodeList nodes;
      string value;

      nodes = document.DocumentElement.SelectNodes("//meta");
      value = string.Empty;

      foreach (HtmlNode current in nodes)
      {
        if (string.Equals(current.GetAttributeValue(attributeTypeName, string.Empty), attributeValue, StringComparison.OrdinalIgnoreCase))
        {
          value = current.GetAttributeValue("content", string.Empty);
          break;
        }
      }

      return HtmlParser.Sanitize(value);
    }
  }
}
