/*
 * Rewrites a saved HTML page in place so that its links point at the locally downloaded copies
 * instead of the web. Initialize must run first, because it stores the crawler, the
 * document-crawler registry, the XPath rules and the URI transforms that every later step reads.
 * RewriteDocument loads the file, resolves any base element, and runs each rule over the matching
 * nodes. Link attributes go through GetContentValue into MatchUri, which looks targets up in the
 * crawler's shared LinkMap, while embedded content is passed to an alternate document crawler. The
 * file is saved only if something changed or origin comments were injected.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Cyotek.IO;
using HtmlAgilityPack;
using static Cyotek.Web.Crawler.CrawlerRegistry;
using Cyotek.Web.Crawler.DocumentCrawlers;

namespace Cyotek.Web.Crawler.HtmlParsers
{
  /// <summary>
  /// Parses HTML documents and rewrites their links to point to the downloaded local files.
  /// </summary>
  internal sealed class HtmlLinkRewriter : HtmlParser2
  {
    #region Fields

    /// <summary>
    /// This separate parser serves only ParseDocument; RewriteDocument loads through
    /// HtmlAgilityPack directly.
    /// </summary>
    private readonly Dom.IHtmlParser _htmlParser;

    private readonly char[] _safeCharacters = { '-', '_', '.', '!', '~', '*', '\'', '(', ')' };

    /// <summary>
    /// Both program fields stay null when there is no entry assembly, and string.Format then prints
    /// them as empty text in the origin comment.
    /// </summary>
    private readonly string _programName;

    private readonly Version _programVersion;

    /// <summary>
    /// The fields from here down are filled only by Initialize; RewriteDocument dereferences them,
    /// so calling it before Initialize fails.
    /// </summary>
    private WebCrawler _crawler;

    private Registry _docCrawlers;

    /// <summary>
    /// True when the project's OriginReport flags include Embedded; it also forces a save even if
    /// no link changed.
    /// </summary>
    private bool _injectOriginStrings;

    private UriStringTransformCollection _replacements;

    private HtmlElementExpression[] _rules;

    #endregion

    #region Constructors

    public HtmlLinkRewriter()
    {
      this._htmlParser = new AgilityHtmlParser();

      Assembly assembly = Assembly.GetEntryAssembly();

      if (assembly != null)
      {
        this._programName = AssemblyHelpers.GetProductTitle(assembly);
        this._programVersion = AssemblyHelpers.GetProductVersion(assembly);
      }
    }

    #endregion

    #region Methods

    public void Initialize(WebCrawler crawler, Registry docCrawlers, HtmlElementExpression[] rules)
    {
      WebCrawlerProject project = crawler.Settings;

      this._docCrawlers = docCrawlers;
      this._rules = rules;
      this._replacements = project.UriTransforms;
      this._crawler = crawler;
      // This is a flag test: any other OriginReport bits are ignored.
      this._injectOriginStrings = (project.OriginReport & OriginReportOption.Embedded) != 0;
    }

    public Dom.HtmlDocument ParseDocument(Stream stream, Encoding encoding)
    {
      return this._htmlParser.ParseDocument(stream, encoding);
    }

    /// <summary>
    /// The steps run in a set order. The base is resolved before the rules so that relative links
    /// resolve as the browser would, and the base element is commented out only afterwards, once
    /// nothing else needs it.
    /// </summary>
    public void RewriteDocument(string fileName, Uri uri)
    {
      HtmlAgilityPack.HtmlDocument document;
      Encoding detectedEncoding;
      Uri baseUri;
      bool processDependents;

      processDependents = false;
      document = null;
      detectedEncoding = null;
      baseUri = null;

      // The encoding recorded for this URI at download time is used, falling back to UTF-8 when
      // the page is not in the link map.
      detectedEncoding = this.GetEncoding(uri, fileName);
      document = new HtmlAgilityPack.HtmlDocument();
      document.Load(fileName, detectedEncoding);

      baseUri = this.FixBase(document, uri);

      if (this._injectOriginStrings)
      {
        this.AddProgramComment(document, uri);
      }

      // Any single rule that changes a node is enough to mark the document dirty; later rules
      // still run.
      for (int i1 = 0; i1 < this._rules.Length; i1++)
      {
        HtmlElementExpression expression = this._rules[i1];

        if (this.UpdateLinks(baseUri, uri, expression, document))
        {
          processDependents = true;
        }
      }

      if (this.CommentBaseElement(document, uri))
      {
        processDependents = true;
      }

      // if there were any substitutions, or origin details were added, save the doc to make sure it's been updated
      if (processDependents || this._injectOriginStrings)
      {
        // This overwrites the downloaded file itself.
        document.Save(fileName);
      }
    }

    /// <summary>
    /// A name made only of letters, digits and these nine marks is left unescaped by EncodePart, so
    /// "page-1(b).html" stays as it is.
    /// </summary>
    private static bool IsSafeCharacter(char value)
    {
      return CharClassifier.IsAlphanumeric(value) ||
             value == '-' ||
             value == '_' ||
             value == '.' ||
             value == '!' ||
             value == '~' ||
             value == '*' ||
             value == '\'' ||
             value == '(' ||
             value == ')';
    }

    /// <summary>
    /// The same text is written twice, as the first and last child of the container, with a newline
    /// leading the first copy and trailing the second.
    /// </summary>
    private void AddProgramCommentPadding(HtmlAgilityPack.HtmlDocument document, HtmlNode container, string comment)
    {
      // add padding so it's easier to see

      container.PrependChild(document.CreateComment(Environment.NewLine + comment));
      container.AppendChild(document.CreateComment(comment + Environment.NewLine));
    }

    /// <summary>
    /// The comment goes into head when present, otherwise into html, otherwise onto the document
    /// root, so even fragments receive it.
    /// </summary>
    private void AddProgramComment(HtmlAgilityPack.HtmlDocument document, Uri uri)
    {
      string comment;
      HtmlNode container;

      comment = string.Format(Resources.HTML_PROGRAM_INFO, uri, this._programName, this._programVersion, this._crawler.Started.ToFullString());

      container = document.DocumentNode.SelectSingleNode("//head");
      if (container != null)
      {
        this.AddProgramCommentPadding(document, container, comment);
      }
      else
      {
        container = document.DocumentNode.SelectSingleNode("//html");
        this.AddProgramCommentPadding(document, container ?? document.DocumentNode, comment);
      }
    }

    /// <summary>
    /// Splits on any directory separator, encodes each segment on its own and rejoins the segments
    /// with the chosen separator. For example, "img\my pic.png" with useAltDirChar true becomes
    /// "img/my%20pic.png". Null or whitespace input is returned unchanged.
    /// </summary>
    private string EnsurePathIsValid(string path, bool useAltDirChar)
    {
      string result;

      if (!string.IsNullOrWhiteSpace(path))
      {
        // With no separator the whole path is one segment and needs no rebuilding.
        if (path.IndexOfAny(Cyotek.IO.Path.DirectorySeparators) == -1)
        {
          result = this.EncodePart(path);
        }
        else
        {
          StringBuilder builder;
          string[] parts;

          builder = StringBuilderCache.Acquire(path.Length);
          parts = path.Split(Cyotek.IO.Path.DirectorySeparators);

          for (int i = 0; i < parts.Length; i++)
          {
            if (i > 0)
            {
              builder.Append(useAltDirChar ? System.IO.Path.AltDirectorySeparatorChar : System.IO.Path.DirectorySeparatorChar);
            }
            // Empty segments, such as those from a leading or doubled separator, stay empty
            // because EncodePart returns them unchanged.
            builder.Append(this.EncodePart(parts[i]));
          }

          result = builder.ToString();
        }
      }
      else
      {
        result = path;
      }

      return result;
    }

    /// <summary>
    /// Encodes a file or directory name, handling any invalid characters and ensuring that it is directly compatible with file system and web paths.
    /// </summary>
    /// <returns>An encoded name of the name.</returns>
    private string EncodePart(string value)
    {
      bool needsEscaping;
      string result;

      // The scan stops at the first unsafe character, and only then is the whole value escaped. So
      // "index.html" is returned as is and "a b.html" becomes "a%20b.html".
      if (!string.IsNullOrEmpty(value))
      {
        needsEscaping = false;

        for (int i = 0; i < value.Length; i++)
        {
          if (!IsSafeCharacter(value[i]))
          {
            needsEscaping = true;

            break;
          }
        }

        result = needsEscaping ? Uri.EscapeDataString(value) : value;
      }
      else
      {
        result = value;
      }

      return result;
    }

    /// <summary>
    /// Only the first base element counts, and only if it has an href. Its value is combined with
    /// the page URI; otherwise the page URI itself is the base.
    /// </summary>
    private Uri FixBase(HtmlAgilityPack.HtmlDocument document, Uri uri)
    {
      Uri result;

      const string BASE = "base";
      const string HREF = "href";

      HtmlNode node;

      node = document.DocumentNode.SelectSingleNode("//" + BASE);

      result = node != null && node.Attributes[HREF] != null ? UriHelpers.CombineUri(uri, node.Attributes[HREF].Value) : uri;

      return result;
    }

    private Encoding GetEncoding(Uri uri, string fileName)
    {
      Encoding result;
      LinkInfo linkInfo;

      if (this._crawler.Settings.LinkMap.TryGetValue(uri, out linkInfo))
      {
        result = linkInfo.GetEncoding();
      }
      else
      {
        result = Encoding.UTF8;
      }

      return result;
    }

    /// <summary>
    /// The attributeUrl argument is the single link being rewritten, while attributeValue is the
    /// text around it, used for pattern splicing and the query suffix. The link is resolved through
    /// the crawler, redirects are followed to the final entry, and the local file name is made
    /// relative or encoded before being spliced back.
    /// </summary>
    private string MatchUri(HtmlAttributeExpression attribute, Uri baseUri, Uri attributeUri, string attributeUrl, string attributeValue)
    {
      string newValue;
      Uri processedUri;

      // A null base falls back to the page URI. A null result means the crawler did not process
      // this link, so it is kept verbatim.
      processedUri = this._crawler.GetProcessedUri(baseUri ?? attributeUri, attributeUrl);

      // fix internal links so they point to the corresponding physical file so relative urls still make sense
      if (processedUri == null)
      {
        // this is a little awkward, as the specified url will not have been parsed by this.ProcessUri, so contains invalid 'fake' file names, etc
        newValue = attributeUrl;
      }
      else
      {
        LinkInfoCollection linkMap;
        LinkInfo map;

        linkMap = this._crawler.Settings.LinkMap;

        if (linkMap.TryGetValue(processedUri, out map))
        {
          if (map.IsRedirect)
          {
            LinkInfo redirect;

            // A redirect chain is followed to its last link, so the page refers directly to the
            // file that was actually saved.
            redirect = map.GetLastLink();
            newValue = redirect.LocalFileName;
          }
          else
          {
            newValue = map.LocalFileName;
          }

          // some links are generated that actively are prevented from being downloaded - likely a bug - so if the file is empty, just preserve the link
          if (!string.IsNullOrEmpty(newValue))
          {
            int queryIndex;
            int anchorIndex;
            int startIndex;

            // Finds where the query or fragment starts, whichever comes first. For
            // "a.html?x=1#top" the query is at 6 and the anchor at 11, so 6 is used; for
            // "a.html#t?x" the anchor at 6 wins. With neither present both are -1 and startIndex
            // ends up -1.
            queryIndex = attributeUrl.IndexOf('?');
            anchorIndex = attributeUrl.IndexOf('#');

            if (queryIndex != -1 && anchorIndex == -1)
            {
              startIndex = queryIndex;
            }
            else if (anchorIndex != -1 && queryIndex == -1)
            {
              startIndex = anchorIndex;
            }
            else if (anchorIndex < queryIndex)
            {
              startIndex = anchorIndex;
            }
            else
            {
              startIndex = queryIndex;
            }

            // Targets inside the project folder become paths relative to the current page's
            // directory. Anything else is escaped as a single name.
            if (Cyotek.IO.Path.IsSubFolder(this._crawler.Settings.GetBaseFolder(), newValue))
            {
              string currentDir;

              // The current page's own entry is read here; UpdateLinks has already ensured it has
              // a local file name.
              currentDir = System.IO.Path.GetDirectoryName(linkMap[attributeUri].LocalFileName);
              newValue = Cyotek.IO.Path.GetRelativeFileName(currentDir, newValue);
              newValue = this.EnsurePathIsValid(newValue, this._crawler.Settings.UseAlternateDirectoryCharacter);
            }
            else
            {
              newValue = this.EncodePart(newValue);
            }

            // only macro supported at this level is {url}
            if (!string.IsNullOrEmpty(attribute.Pattern))
            {
              Match match;

              // The pattern must define a group named url. For example, if attributeValue is
              // "url(img/a.png)" and the group covers "img/a.png", the result is "url(" + newValue
              // + ")". On no match newValue is used alone.
              match = RegexFactory.GetRegex(attribute.Pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled).Match(attributeValue);
              if (match.Success)
              {
                Group linkGroup;
                linkGroup = match.Groups[@"url"];

                // replace the url from the source attribute with our newly calculated value
                newValue = attributeValue.Substring(0, linkGroup.Index) + newValue + attributeValue.Substring(linkGroup.Index + linkGroup.Length);
              }
            }

            // restore any query string or fragment
            if (startIndex != -1)
            {
              // The index comes from the link URL, and everything from that position in
              // attributeValue is appended.
              newValue += attributeValue.Substring(startIndex);
            }
          }
          else
          {
            // just preserve the original URL, this might be things like javascript
            newValue = attributeUrl;
          }
        }
        else
        {
          // just preserve the original URL, might be an invalid link etc
          newValue = attributeUrl;
        }
      }

      return newValue;
    }

    /// <summary>
    /// Runs the node's inner text through the alternate crawler and replaces the inner HTML only
    /// when the text comes back different, reporting true in that case.
    /// </summary>
    private bool NeedsEncoding(HtmlElementExpression expression, Uri attributeUri, HtmlNode node)
    {
      bool processDependents;
      string innerText;
      string newValue;

      processDependents = false;

      innerText = node.InnerText;

      newValue = this.GetAlternateProcessorResult(expression, attributeUri, innerText);
      if (innerText != newValue)
      {
        node.InnerHtml = newValue;
        processDependents = true;
      }
      else
      {
        processDependents = false;
      }

      return processDependents;
    }

    /// <summary>
    /// A missing attribute reads as an empty string. If the computed value is also empty, nothing
    /// is written, so no empty attribute is added.
    /// </summary>
    private bool UpdateAttributes(Uri uri, Uri attributeUri, HtmlElementExpression expression, HtmlNode node)
    {
      bool processDependents;

      HtmlAttributeExpression[] attributes;

      attributes = expression.Attributes;
      processDependents = false;

      for (int i1 = 0; i1 < attributes.Length; i1++)
      {
        HtmlAttributeExpression attributeParser = attributes[i1];
        string attributeName = attributeParser.Name;
        string attributeValue;
        string newValue;

        attributeValue = node.GetAttributeValue(attributeName, string.Empty);
        newValue = this.GetContentValue(expression, attributeParser, uri, attributeUri, attributeValue);

        if (newValue != attributeValue)
        {
          node.SetAttributeValue(attributeName, newValue);
          processDependents = true;
        }
      }

      return processDependents;
    }

    /// <summary>
    /// Rules with named attributes rewrite those attributes. Rules without them touch only inner
    /// content, and only when an alternate crawl type is set.
    /// </summary>
    private bool UpdateLinks(Uri baseUri, Uri attributeUri, HtmlElementExpression expression, HtmlAgilityPack.HtmlDocument document)
    {
      HtmlNodeCollection nodes;
      bool specifiedAttributesOnly;
      bool processDependents = false;

      nodes = document.DocumentNode.SelectNodes(expression.Expression);
      specifiedAttributesOnly = expression.Attributes.Length != 0;

      // SelectNodes yields null when the XPath matches nothing, so the rule is then a no-op.
      if (nodes != null)
      {
        LinkInfo linkInfo;

        linkInfo = this._crawler.Settings.LinkMap[attributeUri];

        // A local name is assigned to the page before rewriting, because MatchUri computes
        // relative paths from this page's directory.
        if (string.IsNullOrEmpty(linkInfo.LocalFileName))
        {
          linkInfo.LocalFileName = this._crawler.GetWorkFile(attributeUri, linkInfo.ContentType);
        }

        for (int i = 0; i < nodes.Count; i++)
        {
          HtmlNode node = nodes[i];

          if (specifiedAttributesOnly)
          {
            if (this.UpdateAttributes(baseUri, attributeUri, expression, node))
            {
              processDependents = true;
            }
          }
          else if (!string.IsNullOrEmpty(expression.AlternateCrawlType) && this.NeedsEncoding(expression, attributeUri, node))
          {
            processDependents = true;
          }
        }
      }

      return processDependents;
    }

    /// <summary>
    /// URI transforms are applied to the raw attribute text first; the text is then split into
    /// key/value pairs and each non-empty value is rewritten separately.
    /// </summary>
    private string GetContentValue(HtmlElementExpression htmlRule, HtmlAttributeExpression attribute, Uri baseUri, Uri attributeUri, string content)
    {
      string result;
      Tuple<string, string>[] expressions;

      if (this._replacements != null && this._replacements.Count > 0)
      {
        content = this._replacements.Replace(baseUri.OriginalString, content);
      }

      if (!string.IsNullOrEmpty(content))
      {
        StringBuilder builder;

        builder = StringBuilderCache.Acquire(content.Length);
        expressions = HtmlLinkCrawler.SplitAttributeValues(attribute, content);

        for (int i1 = 0; i1 < expressions.Length; i1++)
        {
          string key;
          string value;
          Tuple<string, string> item = expressions[i1];

          key = item.Item1;
          value = item.Item2;

          if (!string.IsNullOrEmpty(value))
          {
            // Only multiline attributes get a separator back, always the first configured one.
            // Empty values are dropped entirely.
            if (attribute.Multiline)
            {
              if (builder.Length > 0)
              {
                builder.Append(attribute.ValueSeparators[0]);
              }
            }

            if (string.IsNullOrEmpty(htmlRule.AlternateCrawlType))
            {
              builder.Append(this.MatchUri(attribute, baseUri, attributeUri, value, key));
            }
            else
            {
              builder.Append(this.GetAlternateProcessorResult(htmlRule, attributeUri, value));
            }
          }
        }

        result = StringBuilderCache.ToStringAndRelease(builder);
      }
      else
      {
        result = content;
      }

      return result;
    }

    /// <summary>
    /// The content makes a round trip through a temporary file because RemapLinks works on file
    /// names. The registry is keyed by the rule's alternate crawl type.
    /// </summary>
    private string GetAlternateProcessorResult(HtmlElementExpression htmlRule, Uri uri, string content)
    {
      string result;
      IDocumentCrawler crawler;

      crawler = this._docCrawlers[htmlRule.AlternateCrawlType];

      using (TempFile temp = new TempFile())
      {
        System.IO.File.WriteAllText(temp.FileName, content);

        crawler.RemapLinks(temp.FileName, uri);
        result = System.IO.File.ReadAllText(temp.FileName);
      }

      return result;
    }

    /// <summary>
    /// Replaces a node with an HTML comment containing its markup
    /// </summary>
    /// <param name="node">The node.</param>
    /// <param name="originalValue">The original value to preserve, if any.</param>
    private void CommentNode(HtmlNode node, string originalValue)
    {
      const string ELEMENT_NAME = "preface";

      HtmlAgilityPack.HtmlDocument document;
      HtmlNode parent;
      HtmlNode prefaceNode;
      HtmlNode commentNode;

      document = node.OwnerDocument;
      parent = node.ParentNode;

      commentNode = document.CreateComment("<" + ELEMENT_NAME + "> " + node.OuterHtml + " <!-- ignore -->");

      if (!string.IsNullOrEmpty(originalValue))
      {
        prefaceNode = document.CreateElement(ELEMENT_NAME);
        prefaceNode.SetAttributeValue("originalValue", originalValue);

        parent.InsertAfter(prefaceNode, node);
      }

      parent.ReplaceChild(commentNode, node);
    }

    private bool CommentBaseElement(HtmlAgilityPack.HtmlDocument document, Uri uri)
    {
      const string BASE = "base";
      const string HREF = "href";

      bool result;
      HtmlNode node;

      result = false;
      node = document.DocumentNode.SelectSingleNode("//" + BASE);

      if (node != null && node.Attributes[HREF] != null)
      {
        Uri baseUri;

        baseUri = UriHelpers.CombineUri(uri, node.Attributes[HREF].Value);

        if (baseUri != null)
        {
          Uri projectBaseUri;

          projectBaseUri = this._crawler.Settings.GetBaseUri();

          if (baseUri == projectBaseUri || baseUri.ToString().StartsWith(projectBaseUri.ToString()))
          {
            // No original value is passed, so no preface element is created here.
            this.CommentNode(node, null);
            result = true;
          }
        }
      }

      return result;
    }

    #endregion
  }
}
