/*
 * Finds links in HTML documents for the crawler and rewrites saved pages. Initialize takes the
 * derived class's element rules, the URI transforms and an optional browser DOM provider from the
 * project settings, and hands the rules to the link-rewriting parser, so it must run before
 * FindLinks or RemapLinks. FindLinks builds a DOM either by parsing the stream or by navigating
 * the provider, moves the base URI through GetRedirectUri, then runs each rule in order.
 * ProcessRule selects nodes, ProcessAttributeExpression turns attribute values into links or
 * suspects, and ProcessAlternateCrawlType passes values to another registered crawler.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Cyotek.Web.Crawler.Dom;
using Cyotek.Web.Crawler.HtmlParsers;

namespace Cyotek.Web.Crawler.DocumentCrawlers
{
  public abstract class HtmlLinkCrawler : DocumentCrawler
  {
    #region Constants

    private const int _initialUriCollectionSize = 32;

    /// <summary>
    /// Half of the URI list capacity, so 16.
    /// </summary>
    private const int _initialSuspectCollectionSize = _initialUriCollectionSize / 2;

    /// <summary>
    /// An eighth of the URI list capacity, so 4.
    /// </summary>
    private const int _initialAttributeCollectionSize = _initialUriCollectionSize / 8;

    #endregion

    #region Fields

    /// <summary>
    /// Built as an HtmlLinkRewriter, so the same instance parses documents in FindLinks and
    /// rewrites saved files in RemapLinks.
    /// </summary>
    private readonly HtmlParser2 _parser;

    /// <summary>
    /// Null unless the settings choose the Internet Explorer embedded browser mode; when set,
    /// FindLinks navigates it instead of parsing the stream.
    /// </summary>
    private IHtmlBrowserDomProvider _browserProvider;

    private StringTransformCollection _uriTransforms;

    private HtmlElementExpression[] _rules;

    #endregion

    #region Constructors

    protected HtmlLinkCrawler()
    {
      this._parser = new HtmlLinkRewriter();
    }

    #endregion

    #region Methods

    public override void Initialize(WebCrawler crawler, CrawlerRegistry.Registry crawlerRegistry)
    {
      WebCrawlerProject settings;

      base.Initialize(crawler, crawlerRegistry);

      settings = crawler.Settings;
      // Rules are fetched before the parser is initialized because the parser receives them.
      this._rules = this.GetRules(settings);

      this._uriTransforms = settings.UriTransforms;
      this._parser.Initialize(crawler, crawlerRegistry, this._rules);

      if (settings.EmbeddedBrowserMode == EmbeddedBrowserMode.InternetExplorer)
      {
        this.LoadBrowserProvider(Resources.IE10OrLaterBrowserDomProvider, settings);
      }
    }

    protected abstract HtmlElementExpression[] GetRules(WebCrawlerProject settings);

    internal static string DecodeAttributeValue(HtmlAttributeExpression expression, string value)
    {
      string result;

      if (!string.IsNullOrEmpty(expression.Pattern))
      {
        Regex regex;
        Match match;

        regex = RegexFactory.GetRegex(expression.Pattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);
        match = regex.Match(value);

        // A successful match keeps only the named group; a failed match falls back to the whole
        // raw value.
        result = match.Success ? match.Groups[Resources.ValueGroupName].Value : value;
      }
      else
      {
        result = value;
      }

      return WebEncoding.HtmlDecodeEntities(result);
    }

    /// <summary>
    /// Returns pairs of (raw segment, decoded value). For example, with ',' among the separators, a
    /// multiline value "a,b" gives ("a", decoded "a") and ("b", decoded "b"); a value that is not
    /// multiline gives a single pair.
    /// </summary>
    internal static Tuple<string, string>[] SplitAttributeValues(HtmlAttributeExpression expression, string value)
    {
      Tuple<string, string>[] result;

      if (expression.Multiline)
      {
        string[] segments;

        segments = value.Split(expression.ValueSeparators);
        result = new Tuple<string, string>[segments.Length];

        for (int i = 0; i < segments.Length; i++)
        {
          string segment;
          string processed;

          segment = segments[i];
          processed = DecodeAttributeValue(expression, segment);

          result[i] = Tuple.Create(segment, processed);
        }
      }
      else
      {
        result = new[]
                 {
                   Tuple.Create(value, DecodeAttributeValue(expression, value))
                 };
      }

      return result;
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Cumulative, faster code")]
    protected List<string> ExtractAttributes(string path)
    {
      List<string> result;
      int pathSegmentIndex;
      StringBuilder buffer;
      bool firstCharOfSegmentSkipped;

      result = new List<string>(4);
      pathSegmentIndex = 0;

      buffer = StringBuilderCache.Acquire(16);
      firstCharOfSegmentSkipped = false;

      while (pathSegmentIndex < path.Length)
      {
        char c;

        c = path[pathSegmentIndex];

        switch (c)
        {
          case '@':
            firstCharOfSegmentSkipped = true;

            break;
          default:
            // True only while inside a name and the character is a letter, a digit or '-'.
            if ((!firstCharOfSegmentSkipped || char.IsLetterOrDigit(c) || c == '-') && firstCharOfSegmentSkipped)
            {
              buffer.Append(c);
            }
            else if (firstCharOfSegmentSkipped)
            {
              if (buffer.Length > 0)
              {
                string attributeName;

                attributeName = buffer.ToString();

                if (!result.Contains(attributeName))
                {
                  result.Add(attributeName);
                }

                buffer.Clear();
              }

              firstCharOfSegmentSkipped = false;
            }

            break;
        }

        pathSegmentIndex++;
      }

      // Flushes a name that runs to the end of the path, such as "@src".
      if (firstCharOfSegmentSkipped && buffer.Length > 0)
      {
        string attributeName;

        attributeName = buffer.ToString();

        if (!result.Contains(attributeName))
        {
          result.Add(attributeName);
        }
      }

      // The buffer is returned to the shared cache; it must not be used after this call.
      StringBuilderCache.Release(buffer);

      return result;
    }

    protected override IEnumerable<UriInfo> FindLinks(Stream stream, Uri documentUri, out IEnumerable<LinkData> suspectItems)
    {
      List<UriInfo> uris;
      List<LinkData> suspects;
      IHtmlBrowserDomProvider provider;
      HtmlDocument document;

      uris = new List<UriInfo>(_initialUriCollectionSize);
      suspects = new List<LinkData>(_initialSuspectCollectionSize);
      provider = this._browserProvider;

      if (provider == null)
      {
        // The encoding is taken from the link map entry for this URI, so the URI must already be
        // in the map.
        document = this._parser.ParseDocument(stream, this.Crawler.Settings.LinkMap[documentUri].GetEncoding(stream));
      }
      else
      {
        provider.Navigate(documentUri);

        document = this._browserProvider.GetDocument();
      }

      // Later rules resolve relative values against the redirected URI rather than the requested
      // one.
      documentUri = this.GetRedirectUri(document, documentUri);

      for (int i = 0; i < this._rules.Length; i++)
      {
        uris.AddRange(this.ProcessRule(document, this._rules[i], documentUri, suspects));
      }

      // An empty suspect list is reported as null.
      suspectItems = suspects.Count == 0 ? null : suspects;

      return uris;
    }

    private Uri GetRedirectUri(HtmlDocument document, Uri documentUri)
    {
      HtmlNode node;

      node = document.DocumentElement.SelectSingleNode(ResourceStrings.ait(9545));

      // Resolves the attribute value of the selected node against the current URI; with no such
      // node the URI is unchanged.
      return node != null ? UriHelpers.CombineUri(documentUri, node.Attributes[ResourceStrings.ait(9485)].Value) : documentUri;
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Potential bad protocol / URLs")]
    private UriInfo CreateChildLink(Uri rootUri, string rawValue, HtmlTag tag)
    {
      UriInfo result;

      result = null;

      if (!string.IsNullOrEmpty(rawValue))
      {
        Uri uri;

        uri = this.Crawler.GetProcessedUri(rootUri, rawValue);

        if (uri != null)
        {
          result = new UriInfo(uri, UriSource.Html, tag);
        }
      }

      return result;
    }

    private void LoadBrowserProvider(string typeName, WebCrawlerProject settings)
    {
      Type type;

      type = Type.GetType(typeName);

      Debug.Assert(type != null, "Type should not be null");

      this._browserProvider = (IHtmlBrowserDomProvider)Activator.CreateInstance(type);
      // The first argument is passed as null; settings are the only context given.
      this._browserProvider.Initalize(null, settings);
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Potential bad protocol / URLs")]
    private void ProcessAlternateCrawlType(ICollection<UriInfo> uris, string crawlType, HtmlTag tag, string value, Uri parentUri)
    {
      IDocumentCrawler crawler;

      if (this.Registry.TryGetValue(crawlType, out crawler))
      {
        using (Stream stream = new MemoryStream(Encoding.UTF8.GetBytes(value)))
        {
          foreach (UriInfo link in crawler.FindLinks(stream, parentUri))
          {
            UriInfo uriInfo;

            uriInfo = this.CreateChildLink(parentUri, link.Uri.ToString(), tag);

            if (uriInfo != null)
            {
              uris.Add(uriInfo);
            }
          }
        }
      }
    }

    private void ProcessAttributeExpression(ICollection<UriInfo> uris, HtmlElementExpression rule, HtmlNode node, Uri rootUri, ICollection<LinkData> pageSuspects)
    {
      HtmlAttributeExpression[] attributes;

      attributes = rule.Attributes;

      for (int i = 0; i < attributes.Length; i++)
      {
        HtmlAttributeExpression expression;
        Tuple<string, string>[] ruleValues;

        expression = attributes[i];

        // A missing attribute reads as an empty string, which yields no link.
        ruleValues = SplitAttributeValues(expression, node.GetAttributeValue(expression.Name, string.Empty));

        for (int j = 0; j < ruleValues.Length; j++)
        {
          Tuple<string, string> ruleValue;
          HtmlTag tag;
          string pageUrl;
          bool skipUrl;

          ruleValue = ruleValues[j];
          tag = HtmlTags.All[node.Name];
          pageUrl = ruleValue.Item2;

          if (this._uriTransforms != null && this._uriTransforms.Count > 0)
          {
            // Transforms are applied to the decoded value, with the root URI's original string as
            // context.
            pageUrl = this._uriTransforms.Replace(rootUri.OriginalString, pageUrl);
          }

          skipUrl = false;

          if (!string.IsNullOrEmpty(rule.AlternateCrawlType))
          {
            this.ProcessAlternateCrawlType(uris, rule.AlternateCrawlType, tag, pageUrl, rootUri);
            // With an alternate crawl type the value is never also treated as a direct link.
            skipUrl = true;
          }

          if (!skipUrl && !string.IsNullOrEmpty(pageUrl))
          {
            UriInfo uriInfo;

            uriInfo = this.CreateChildLink(rootUri, pageUrl, tag);

            if (uriInfo == null)
            {
              // pageUrl is non-empty here, so indexing is valid; fragment-only values such as
              // "#top" are dropped rather than reported as suspects.
              if (pageUrl[0] != '#')
              {
                pageSuspects.Add(new LinkData
                                 {
                                   Source = UriSource.Html,
                                   Tag = tag,
                                   Url = pageUrl
                                 });
              }
            }
            else
            {
              uris.Add(uriInfo);
            }
          }
        }
      }
    }

    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Cumulative, faster code")]
    private List<UriInfo> ProcessRule(HtmlDocument document, HtmlElementExpression rule, Uri parentUri, List<LinkData> pageSuspects)
    {
      List<UriInfo> uris;
      HtmlNodeList nodes;

      uris = new List<UriInfo>();
      nodes = document.DocumentElement.SelectNodes(rule.Expression);

      if (nodes != null)
      {
        for (int i = 0; i < nodes.Count; i++)
        {
          HtmlNode node;

          node = nodes[i];

          if (rule.Attributes.Length != 0)
          {
            this.ProcessAttributeExpression(uris, rule, node, parentUri, pageSuspects);
          }
          else if (!string.IsNullOrEmpty(rule.AlternateCrawlType))
          {
            this.ProcessAlternateCrawlType(uris, rule.AlternateCrawlType, HtmlTags.All[node.Name], node.TextContent, parentUri);
          }
        }
      }

      return uris;
    }

    protected override void RemapLinks(string localFileName, Uri documentUri)
    {
      // Delegates to the rewriting parser, which received the rules during Initialize.
      this._parser.RewriteDocument(localFileName, documentUri);
    }

    #endregion
  }
}
