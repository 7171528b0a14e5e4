/*
 * Renders the project's link map as an indented text tree between a Sitemap header and footer,
 * opening and closing each level with Start and Stop and each entry with Finish. WriteItems
 * recurses one level of children at a time and shares the depth counter by reference.
 */
using System;
using System.IO;
using System.Text;
using Cyotek.Web;
using Cyotek.Web.Crawler;

namespace Cyotek.WebCopy.Extensions.Sitemap
{
  internal sealed class SitemapWriter
  {
    #region Methods

    public void SaveToStream(WebCrawlerProject project, Stream stream)
    {
      // Disposing the StreamWriter flushes the UTF-8 text and also closes the caller's stream.
      using (StreamWriter sw = new StreamWriter(stream, Encoding.UTF8))
      {
        this.WriteSitemap(project, sw);
      }
    }

    public void WriteSitemap(WebCrawlerProject project, TextWriter textWriter)
    {
      LinkInfoWalker walker;
      Uri root;
      int depth;

      walker = new LinkInfoWalker(project.LinkMap);

      textWriter.WriteLine("Sitemap");
      textWriter.WriteLine("====================");
      // Starting at 2 makes the first WriteItems call indent the root's Start line by three
      // spaces.
      depth = 2;
      root = project.GetBaseUri();
      this.WriteItems(walker, root, ref depth, textWriter);
      textWriter.WriteLine("====================");
      textWriter.WriteLine("End of sitemap");
    }

    private bool IncludeExcludedItems(LinkInfo info)
    {
      // Keeps only links that are neither excluded nor redirects.
      return !info.Excluded && !info.IsRedirect;
    }

    private void WriteItems(LinkInfoWalker walker, Uri uri, ref int depth, TextWriter textWriter)
    {
      // Each call raises depth once and lowers it once at the end, so the caller's indent is
      // restored.
      depth++;

      this.WriteDepth(textWriter, depth);
      textWriter.WriteLine("Start");

      foreach (LinkInfoWalkerItem item in walker.WalkChildren(uri, LinkInfoWalkerOption.Immediate, this.IncludeExcludedItems))
      {
        LinkInfo info = item.Link;
        // Entries with no LinkInfo or no local file are written as their HTML-encoded name instead
        // of a link.
        string fileName = info == null ? null : info.LocalFileName;
        bool hasFileName = !string.IsNullOrEmpty(fileName);

        depth++;

        this.WriteDepth(textWriter, depth);
        textWriter.Write("+ ");
        // A leaf at depth 4 gives one line, four spaces then "+ <a …>Title</a>Finish"; a parent
        // breaks after "+ ", puts its name on its own line one space deeper, then its nested block
        // and a Finish line.
        if (item.HasChildren)
        {
          textWriter.WriteLine();
          this.WriteDepth(textWriter, depth + 1);
        }
        if (hasFileName)
        {
          this.WriteLink(textWriter, item.Link);
        }
        else
        {
          textWriter.Write(WebEncoding.HtmlEncode(item.Name));
        }
        if (item.HasChildren)
        {
          textWriter.WriteLine();

          this.WriteItems(walker, new Uri(item.Uri), ref depth, textWriter);
          this.WriteDepth(textWriter, depth);
          textWriter.WriteLine("Finish");
        }
        else
        {
          textWriter.WriteLine("Finish");
        }

        depth--;
      }

      this.WriteDepth(textWriter, depth);
      textWriter.WriteLine("Stop");

      depth--;
    }

    private void WriteLink(TextWriter textWriter, LinkInfo link)
    {
      string title, fileName;

      title = link.DocumentTitle;
      fileName = link.LocalFileName;

      if (string.IsNullOrEmpty(title))
      {
        // Without a document title, the file's own name, such as a.html, is used as the link text.
        title = Path.GetFileName(fileName);
      }

      textWriter.Write("<a href=\"{0}\">{1}</a>", IO.Path.GetRelativeFileName(((LinkInfoCollection)link.Owner).Settings.GetBaseFolder(), fileName), WebEncoding.HtmlEncode(title));
    }

    private void WriteDepth(TextWriter textWriter, int depth)
    {
      textWriter.Write(new string(' ', depth));
    }

    #endregion
  }
}
