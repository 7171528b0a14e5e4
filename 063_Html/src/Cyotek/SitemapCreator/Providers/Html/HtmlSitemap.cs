/*
 * Produces an HTML sitemap as a nested list of links from the crawled site tree, either saved to a
 * file (Build) or returned as a string with an HTML MIME type (Preview). Both paths call
 * GenerateHtml, which writes the page shell and then walks the folder tree recursively through
 * GenerateHtml_Folder, GenerateHtml_Page and GenerateHtml_PageItem. GenerateHtml reads the
 * arguments and sitemap held by the base class, so base.Build or base.Preview must run before it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.UI;
using Cyotek.IO;
using Cyotek.SitemapCreator.ApplicationServices;
using Cyotek.SitemapCreator.Providers.Html.Properties;
using Cyotek.Web.Crawler;
using File = System.IO.File;
using Page = Cyotek.Web.Crawler.Page;
using Path = System.IO.Path;

namespace Cyotek.SitemapCreator.Providers.Html
{
  public class HtmlSitemap : SitemapProviderBase
  {
    #region Properties

    public override string Author => "Example Software";

    public override string AuthorUri => "https://www.software.example/";

    public override string Description => "Creates an HTML sitemap.";

    public override Image SmallIcon => Properties.Resources.HtmlSmallIcon;

    public override string Title => "HTML Sitemap";

    #endregion

    #region Methods

    /// <summary>
    /// Writes the sitemap to the output file named by the output argument, resolved against the
    /// project's base folder, then records that path as a result file.
    /// </summary>
    public override void Build(SitemapCreator creator, SitemapCreatorProject project, System.Collections.Specialized.NameValueCollection values)
    {
      string fileName;

      base.Build(creator, project, values);

      fileName = Path.Combine(GetBaseFolder(project), values[SitemapCreatorConstants.ArgumentOutput]);

      if (string.IsNullOrEmpty(fileName))
      {
        throw new ApplicationException("No output file name was specified."); // not localized as it is unlikely to happen
      }

      // The HTML goes to whatever path TempFile.SaveFile hands the callback. The using block
      // disposes the writers before the read-only step, so the HTML is complete by then.
      TempFile.SaveFile(fileName, path =>
      {
        using (FileStream fs = File.OpenWrite(path))
        using (StreamWriter writer = new StreamWriter(fs, Encoding.UTF8))
        using (HtmlTextWriter htmlWriter = new HtmlTextWriter(writer, string.Empty))
        {
          this.GenerateHtml(htmlWriter);
        }

        BuildHelpers.PromptForPath(Path.GetDirectoryName(fileName));

        if (project.ForceReadOnlyOverwrite)
        {
          BuildHelpers.RemoveReadOnlyAttribute(fileName);
        }
      });

      base.AddResultFileName(fileName);
    }

    /// <summary>
    /// Building needs only a non-empty output argument; every other value falls back to a default
    /// in GenerateHtml.
    /// </summary>
    public override bool CanBuild(System.Collections.Specialized.NameValueCollection values)
    {
      return !string.IsNullOrEmpty(values[SitemapCreatorConstants.ArgumentOutput]);
    }

    public override bool CanPreview(System.Collections.Specialized.NameValueCollection values)
    {
      return true;
    }

    public override void Initialize(System.ComponentModel.Design.ServiceContainer serviceContainer, Cyotek.ApplicationServices.StartupMode startupMode)
    {
      base.Initialize(serviceContainer, startupMode);

      // StartupMode is treated as bit flags, so the settings editor is registered whenever the
      // Console flag is clear, even if other flags are set.
      if ((startupMode & Cyotek.ApplicationServices.StartupMode.Console) == 0)
      {
        this.RegisterSettingsEditor(typeof(HtmlProviderSettings));
      }
    }

    /// <summary>
    /// Renders the same HTML as Build into memory and returns it as text, so no file is written.
    /// </summary>
    public override ProviderOutput Preview(SitemapCreator creator, SitemapCreatorProject project, System.Collections.Specialized.NameValueCollection values)
    {
      base.Preview(creator, project, values);

      ProviderOutput result;

      result = new ProviderOutput();

      using (MemoryStream stream = new MemoryStream())
      {
        using (StreamWriter writer = new StreamWriter(stream, Encoding.UTF8))
        using (HtmlTextWriter htmlWriter = new HtmlTextWriter(writer, string.Empty))
        {
          this.GenerateHtml(htmlWriter);
          // StreamWriter buffers its output, so without this flush the stream could still be empty
          // when it is read back.
          htmlWriter.Flush();

          // Rewinds the stream to its start so ReadToEnd returns the whole document rather than
          // nothing.
          stream.Seek(0, SeekOrigin.Begin);

          using (StreamReader reader = new StreamReader(stream))
          {
            result.Data = reader.ReadToEnd();
          }

          result.MimeType = SitemapCreatorConstants.MimeTypeHtml;
        }
      }

      return result;
    }

    /// <summary>
    /// True when a folder holds exactly one page and that page has the folder's own URI, e.g.
    /// folder "/about/" whose only page is "/about/". That folder is then shown as a single link
    /// rather than as a heading. Excluded pages still count towards the total of one.
    /// </summary>
    private bool IsHomepage(Folder folder)
    {
      return folder.Pages.Count == 1 && folder.Pages[0].Uri == folder.Uri;
    }

    private void GenerateHtml(HtmlTextWriter writer)
    {
      string prefix;
      string title;
      // Missing or empty before/after arguments fall back to constant defaults, so the output
      // always has a prefix line and a title.
      prefix = Values[SitemapCreatorConstants.ArgumentBefore];

      if (string.IsNullOrEmpty(prefix))
      {
        prefix = SitemapCreatorConstants.OperatorEmpty;
      }

      title = Values[SitemapCreatorConstants.ArgumentAfter];

      if (string.IsNullOrEmpty(title))
      {
        title = SitemapCreatorConstants.GeneratedBy;
      }

      writer.WriteLine(prefix);

      writer.AddAttribute("http-equiv", "content-type");
      writer.RenderBeginTag(HtmlTextWriterTag.Html);
      writer.RenderBeginTag(HtmlTextWriterTag.Head);
      writer.RenderBeginTag(HtmlTextWriterTag.Title);
      writer.Write(title);
      writer.RenderEndTag();
      writer.RenderEndTag(); // head
      writer.WriteLine();
      writer.RenderBeginTag(HtmlTextWriterTag.Body);
      // GeneratedBy is used here as a format string with the version string as its argument; as it
      // is also the page title it has no placeholder, so it is written as the page's heading.
      writer.WriteLine(SitemapCreatorConstants.GeneratedBy, GetVersionString());
      this.GenerateHtml_Folder(writer, Sitemap);
      writer.RenderEndTag(); // body
      writer.RenderEndTag(); // html
    }

    /// <summary>
    /// Writes one ul element for a folder. Non-excluded subfolders and pages are merged and ordered
    /// together by URI, so folders and pages are interleaved rather than grouped.
    /// </summary>
    private void GenerateHtml_Folder(HtmlTextWriter writer, Folder folder)
    {
      Page page;
      FolderCollection folders;
      PageCollection pages;

      page = null;
      writer.RenderBeginTag(HtmlTextWriterTag.Ul);

      folders = folder.Folders;
      pages = folder.Pages;

      foreach (var item in folders.Where(item => !item.IsExcluded)
                                  .Cast<IWebCrawlerItem>()
                                  .Concat(pages.Where(item => !item.IsExcluded)
                                               .Cast<IWebCrawlerItem>()).OrderBy(item => item.Uri, StringLogicalComparer.Default))
      {
        Folder subfolder;

        subfolder = item as Folder;

        if (subfolder != null)
        {
          writer.RenderBeginTag(HtmlTextWriterTag.Li);

          // A homepage folder becomes a link to its single page; any other folder shows its name
          // as plain text, sentence-cased only when the name is all lowercase.
          if (this.IsHomepage(subfolder))
          {
            page = subfolder.Pages[0];
            this.GenerateHtml_Page(writer, page);
          }
          else
          {
            writer.WriteEncodedText(subfolder.Name.IsLowercase() ? subfolder.Name.ToSentanceCase() : subfolder.Name);
            writer.WriteLine();
          }

          // Recurses only if the nested list would have entries. For a homepage folder, its one
          // page is already the link above, so only its subfolders count.
          if (subfolder.Folders.Any(child => !child.IsExcluded) || (!this.IsHomepage(subfolder) && subfolder.Pages.Any(child => !child.IsExcluded)))
          {
            this.GenerateHtml_Folder(writer, subfolder);
          }

          writer.RenderEndTag(); // li
          writer.WriteLine();
        }
        else
        {
          page = item as Page;

          // Pages of a homepage folder are skipped here because the parent level already rendered
          // that page as the folder's link.
          if (page != null && !this.IsHomepage(folder))
          {
            this.GenerateHtml_PageItem(writer, page);
          }
        }
      }

      writer.RenderEndTag(); // ul
      writer.WriteLine();
    }

    /// <summary>
    /// The anchor's tooltip comes from the page description, and its text comes from the page
    /// title. Without a title, the text is whatever follows the last slash, e.g. "/docs/intro"
    /// gives "intro", while a URI ending in "/" gives an empty link.
    /// </summary>
    private void GenerateHtml_Page(HtmlTextWriter writer, Page page)
    {
      string uri;

      uri = page.Uri;

      writer.AddAttribute(HtmlTextWriterAttribute.Href, page.Uri);

      if (!string.IsNullOrEmpty(page.Description))
      {
        writer.AddAttribute(HtmlTextWriterAttribute.Title, page.Description);
      }

      writer.RenderBeginTag(HtmlTextWriterTag.A);

      if (!string.IsNullOrEmpty(page.Title))
      {
        writer.WriteEncodedText(page.Title);
      }
      else if (uri.Contains("/"))
      {
        writer.WriteEncodedText(uri.Substring(uri.LastIndexOf('/') + 1));
      }

      writer.RenderEndTag();
    }

    private void GenerateHtml_PageItem(HtmlTextWriter writer, Page page)
    {
      writer.RenderBeginTag(HtmlTextWriterTag.Li);

      this.GenerateHtml_Page(writer, page);

      writer.RenderEndTag();
      writer.WriteLine();
    }

    #endregion Methods
  }
}
