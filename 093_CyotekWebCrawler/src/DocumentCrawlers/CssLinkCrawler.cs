/*
 * Finds and rewrites the links in CSS documents. FindLinks decodes the stream with the encoding
 * recorded for the document in the crawler's link map, strips block comments, then collects
 * @import and url() references. Each reference is resolved against the document URI and kept only
 * if it is HTTP or HTTPS and not already in the list. RemapLinks reloads the saved local file and
 * replaces each reference that maps to a downloaded file with a path relative to the CSS file's
 * folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Cyotek.Web.Crawler.DocumentCrawlers
{
  /// <summary>
  /// A basic link crawler which can scan CSS documents.
  /// </summary>
  public sealed class CssLinkCrawler : DocumentCrawler
  {
    private const string EndComment = "*/";

    private const string StartComment = "/*";

    /// <summary>
    /// Group 1 is the reference without surrounding quotes or spaces, so url( 'img/a.png' ) yields
    /// img/a.png.
    /// </summary>
    private const string CssFunctionReferencePattern = @"url\(\s*[""']?(.*?)[""']?\s*\)";

    private const string CssImportReferencePattern = @"@import (?:url\()?[""']?(.*?)[""'](?:\))?;";

    private static readonly Regex _cssFunctionReference = new Regex(CssFunctionReferencePattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);

    private static readonly Regex _cssImportReference = new Regex(CssImportReferencePattern, RegexOptions.IgnoreCase | RegexOptions.Compiled);

    /// <summary>
    /// RemapLinks gets its regexes from these pattern strings through RegexFactory rather than
    /// reusing the static instances.
    /// </summary>
    private readonly string[] _patterns = new[] { _cssFunctionReference.ToString(), _cssImportReference.ToString() };

    private bool CheckLinksForSelf(IEnumerable<UriInfo> foundLinks, Uri uri)
    {
      // Comparison is on raw URI strings, ignoring case, by a linear scan of the links found so
      // far.
      return uri != null && UriHelpers.IsHttpOrHttps(uri) && foundLinks.All(f => !string.Equals(f.Uri.ToRawString(), uri.ToRawString(), StringComparison.OrdinalIgnoreCase));
    }

    protected override IEnumerable<UriInfo> FindLinks(Stream stream, Uri documentUri, out IEnumerable<LinkData> suspectItems)
    {
      List<UriInfo> foundLinks;

      foundLinks = new List<UriInfo>(32);
      suspectItems = null;

      using (StreamReader reader = new StreamReader(stream, this.Crawler.Settings.LinkMap[documentUri].GetEncoding(stream)))
      {
        string source;

        // Comments are removed first so that commented-out url() or @import rules are not
        // collected.
        source = this.StripCssComments(reader.ReadToEnd());

        // An @import url(...) rule also matches the url() pattern, and the duplicate check stops
        // the second pass from adding it again.
        this.ProcessReferences(_cssImportReference, source, foundLinks, documentUri);
        this.ProcessReferences(_cssFunctionReference, source, foundLinks, documentUri);
      }

      return foundLinks;
    }

    protected override void RemapLinks(string localFileName, Uri documentUri)
    {
      Encoding encoding;
      string source;
      string target;

      encoding = this.GetEncoding(documentUri);
      source = File.ReadAllText(localFileName, encoding);

      if (!string.IsNullOrEmpty(source))
      {
        target = source;

        for (int i = 0; i < this._patterns.Length; i++)
        {
          Regex regex = Cyotek.RegexFactory.GetRegex(this._patterns[i], RegexOptions.IgnoreCase | RegexOptions.Compiled);

          if (regex.IsMatch(target))
          {
            target = this.ProcessMatches(regex, target, documentUri);
          }
        }

        // The comparison ignores case, so the file is rewritten only when the text changed by more
        // than letter case.
        if (!source.Equals(target, StringComparison.OrdinalIgnoreCase))
        {
          File.WriteAllText(localFileName, target, encoding);
        }
      }
    }

    private void ProcessReferences(Regex regex, string source, ICollection<UriInfo> references, Uri documentUri)
    {
      WebCrawler crawler;
      Match match;

      crawler = this.Crawler;
      match = regex.Match(source);

      while (match.Success)
      {
        Uri uri;
        string reference;

        reference = match.Groups[1].Value;

        if (!string.IsNullOrWhiteSpace(reference))
        {
          uri = crawler.GetProcessedUri(documentUri, reference.Trim());

          if (this.CheckLinksForSelf(references, uri))
          {
            references.Add(new UriInfo(uri, UriSource.Css));
          }
        }

        match = match.NextMatch();
      }
    }

    private string ProcessMatches(Regex regex, string source, Uri documentUri)
    {
      WebCrawler crawler;
      WebCrawlerProject settings;
      string basePath;
      LinkInfo documentInfo;

      crawler = this.Crawler;
      settings = crawler.Settings;
      basePath = settings.GetBaseFolder();

      // Relative paths default to the project base folder, but use the CSS file's own folder when
      // it is known, with a trailing separator so it is treated as a directory.
      if (settings.LinkMap.TryGetValue(documentUri, out documentInfo))
      {
        string documentFolder;

        documentFolder = Path.GetDirectoryName(documentInfo.LocalFileName);

        if (!string.IsNullOrEmpty(documentFolder))
        {
          basePath = documentFolder.AppendIfMissing(Path.DirectorySeparatorChar);
        }
      }

      return regex.Replace(source, match =>
      {
        string result = match.Groups[0].Value;
        string reference = match.Groups[1].Value;

        if (!string.IsNullOrEmpty(reference))
        {
          LinkInfo info;
          Uri uri;

          uri = crawler.GetProcessedUri(documentUri, reference);

          if (uri != null && settings.LinkMap.TryGetValue(uri, out info) && !string.IsNullOrEmpty(info.LocalFileName))
          {
            string localFile = PathHelpers.GetRelativePathWithDefaultStyle(basePath, info.LocalFileName);

            if (!string.IsNullOrEmpty(localFile))
            {
              // Only the captured reference inside the match is swapped, so the quotes and the
              // url( or @import wrapper are kept.
              result = result.Replace(reference, localFile);
            }
          }
        }

        return result;
      });
    }

    private string StripCssComments(string source)
    {
      int current;

      current = source.IndexOf(StartComment, StringComparison.Ordinal);

      while (current >= 0)
      {
        int end;

        // The end marker is searched from the comment's start, and an unterminated comment removes
        // everything to the end of the text.
        end = source.IndexOf(EndComment, current, StringComparison.Ordinal);

        if (end != -1)
        {
          end += EndComment.Length;
        }
        else
        {
          end = source.Length;
        }

        source = source.Remove(current, end - current);
        current = source.IndexOf(StartComment, current, StringComparison.Ordinal);
      }

      return source;
    }
  }
}
