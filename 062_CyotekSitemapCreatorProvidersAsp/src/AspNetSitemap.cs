/*
 * Turns the crawled sitemap tree into an XML document in the ASP.NET site map file format, which
 * Build saves to disk and Preview returns as text. Both paths call the base method first and then
 * WriteFile, which reads this.Sitemap and this.Project. WriteFile opens the root element and hands
 * the root folder to WriteSiteMap. That method recurses through the folder tree, keeping each
 * folder's node open until its pages and subfolders are written so that nodes nest like the
 * folders. WritePage only opens an element, so every caller must close it.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Web;
using System.Windows.Forms;
using System.Xml;
using Cyotek.ApplicationServices;
using Cyotek.IO;
using Cyotek.SitemapCreator.ApplicationServices;
using Cyotek.SitemapCreator.Options;
using Cyotek.SitemapCreator.Providers.AspNet.Properties;
using Cyotek.Web.Crawler;
using File = System.IO.File;
using Path = System.IO.Path;

namespace Cyotek.SitemapCreator.Providers.AspNet
{
  public class AspNetSitemap : SitemapProviderBase
  {
    #region Properties

    public override string Author => "Cyotek";

    public override string AuthorUri => "http://www.cyotek.com/";

    public override string Description => "Exports a predefined GIS sitemap format which can be used to integrate a sitemap into an ASP.Net website using SiteMapPath.";

    public override Image SmallIcon => Properties.Resources.SmallIconBitmap;

    public override string Title => "ASP.Net";

    #endregion

    #region Methods

    public override void Build(SitemapCreator creator, SitemapCreatorProject project, NameValueCollection values)
    {
      string filename;

      base.Build(creator, project, values);

      // The destination is resolved against the project's base folder; an already rooted value is
      // returned unchanged by Path.Combine.
      filename = Path.Combine(GetBaseFolder(project), values[Common.DestinationFolderProperty]);

      if (string.IsNullOrEmpty(filename))
      {
        throw new ApplicationException($"{Common.DestinationFolderProperty} must be specified.");
      }

      // The stream is opened on the name passed into the callback, while the prompt and read-only
      // steps use the final destination filename.
      TempFile.SaveFile(filename, fileName =>
      {
        using (FileStream stream = File.OpenWrite(fileName))
        {
          this.WriteFile(stream);
        }

        BuildHelpers.PromptForPath(Path.GetDirectoryName(filename));

        if (project.ForceReadOnlyOverwrite)
        {
          BuildHelpers.RemoveReadOnlyAttribute(filename);
        }
      });

      this.AddResultFileName(filename);
    }

    public override bool CanBuild(NameValueCollection values)
    {
      return !string.IsNullOrEmpty(values[Common.DestinationFolderProperty]);
    }

    public override bool CanPreview(NameValueCollection values)
    {
      return true;
    }

    public override void Initialize(ServiceContainer serviceContainer, StartupMode startupMode)
    {
      base.Initialize(serviceContainer, startupMode);

      // StartupMode is tested as flags, so the settings editor is registered only when the NoGui
      // bit is clear.
      if ((startupMode & StartupMode.NoGui) == 0)
      {
        this.RegisterSettingsEditor(typeof(AspNetProviderSettings));
      }
    }

    public override ProviderOutput Preview(SitemapCreator creator, SitemapCreatorProject project, NameValueCollection values)
    {
      ProviderOutput result;

      base.Preview(creator, project, values);

      result = new ProviderOutput();

      using (MemoryStream stream = new MemoryStream())
      {
        this.WriteFile(stream);

        // Rewinds after writing; without it the reader would start at the end and ReadToEnd would
        // return an empty string.
        stream.Seek(0, SeekOrigin.Begin);

        using (StreamReader reader = new StreamReader(stream))
        {
          result.Data = reader.ReadToEnd();
        }

        result.MimeType = "text/xml";
      }

      return result;
    }

    private string GetUrlFromFolder(string input)
    {
      // The input must be an absolute URI or the constructor throws; a path of /docs/a.aspx with
      // query ?id=1 gives ~/docs/a.aspx?id=1.
      Uri uri = new Uri(input);

      return "~" + uri.PathAndQuery;
    }

    private void WriteFile(Stream stream)
    {
      XmlWriterSettings settings;

      settings = new XmlWriterSettings { Indent = true, Encoding = Encoding.UTF8 };

      using (XmlWriter writer = XmlWriter.Create(stream, settings))
      {
        writer.WriteStartDocument();
        // The version comment goes before the root element, straight after the XML declaration.
        writer.WriteComment(this.GetVersionString());
        writer.WriteStartElement("siteMap", @"http://schemas.microsoft.com/AspNet/SiteMap-File-1.0");

        this.WriteSiteMap(writer, this.Sitemap);

        writer.WriteEndElement();
        writer.WriteEndDocument();
      }
    }

    private void WriteEndFolder(XmlWriter writer)
    {
      writer.WriteEndElement();
    }

    private void WriteSiteMap(XmlWriter writer, Folder folder)
    {
      Page page;

      // Picks the page that stands for the folder itself: the first included page whose URI ends
      // in a slash or whose name matches the project's first default document, ignoring case.
      page = folder.Pages.FirstOrDefault(p => !p.IsExcluded && (p.Uri.EndsWith("/") || (this.Project.DefaultDocuments.Any() && p.Name.Equals(this.Project.DefaultDocuments.First(), StringComparison.InvariantCultureIgnoreCase))));

      if (page == null)
      {
        // Fallback: a page whose app-relative URL equals the folder's own.
        page = folder.Pages.FirstOrDefault(p => !p.IsExcluded && this.GetUrlFromFolder(folder.Uri).Equals(this.GetUrlFromFolder(p.Uri), StringComparison.InvariantCultureIgnoreCase));
      }

      if (page != null)
      {
        this.WritePage(writer, page.Uri, page.Title, page.Description);
      }
      else
      {
        // With no such page, the folder's node uses its own URI and name and gets no description.
        this.WritePage(writer, folder.Uri, folder.Name, string.Empty);
      }

      // Pages that share a URL with a subfolder are skipped here because that subfolder's
      // recursion writes them; each remaining page becomes a node closed at once.
      foreach (Page child in folder.Pages.Where(p => !p.IsExcluded && !p.Equals(page) && !folder.Folders.Any(f => this.GetUrlFromFolder(f.Uri).Equals(this.GetUrlFromFolder(p.Uri), StringComparison.InvariantCultureIgnoreCase))))
      {
        this.WritePage(writer, child.Uri, child.Title, child.Description);
        this.WriteEndFolder(writer);
      }

      foreach (Folder childFolder in folder.Folders.Where(p => !p.IsExcluded))
      {
        // Subfolders are written while this folder's node is still open, so they nest inside it.
        this.WriteSiteMap(writer, childFolder);
      }

      this.WriteEndFolder(writer);
    }

    private void WritePage(XmlWriter writer, string uri, string title, string metaDescription)
    {
      writer.WriteStartElement("siteMapNode");
      // Decoding makes escaped characters such as %20 appear as plain text in the url attribute.
      writer.WriteAttributeString("url", HttpUtility.UrlDecode(GetUrlFromFolder(uri)));

      if (!string.IsNullOrEmpty(title))
      {
        writer.WriteAttributeString("title", title);
      }
      else if (uri.Contains("?"))
      {
        // With no title, a URI with a query takes its last segment as the title, so
        // .../list.aspx?p=2 gives list.aspx?p=2; without a query no title attribute is written.
        writer.WriteAttributeString("title", uri.Substring(uri.LastIndexOf('/') + 1));
      }

      if (!string.IsNullOrEmpty(metaDescription))
      {
        writer.WriteAttributeString("description", metaDescription);
      }
    }

    #endregion
  }
}
