/*
 * Crawled pages are written as an XML sitemap in the sitemaps.org urlset format, either to a file
 * by Build or to a string by Preview. Both paths call WriteXml, which writes the root element and
 * its namespace declarations. WriteXml then walks the folder tree depth-first through
 * HandleFolder. HandleFolder reads _rootFolder, which only Build assigns, so Preview output uses
 * whatever value the last Build left. Initialize registers the settings editor unless the provider
 * starts in design mode.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel.Design;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Cyotek.ApplicationServices;
using Cyotek.IO;
using Cyotek.SitemapCreator.ApplicationServices;
using Cyotek.SitemapCreator.Providers.Xml.Properties;
using Cyotek.Web.Crawler;
using File = System.IO.File;
using Path = System.IO.Path;

namespace Cyotek.SitemapCreator.Providers.Xml
{
  public class XmlSitemap : SitemapProviderBase
  {
    #region Readonly Properties

    public override string Author
    {
      get
      {
        return "Cyotek Ltd";
      }
    }

    public override string AuthorUri
    {
      get
      {
        return "http://www.cyotek.com";
      }
    }

    public override string Description
    {
      get
      {
        return "Allows the creation of XML sitemaps. Most modern web browsers can read the sitemap and display it as a nicely formatted page.";
      }
    }

    public override Image SmallIcon
    {
      get
      {
        return Properties.Resources.SmallIcon;
      }
    }

    public override string Title
    {
      get
      {
        return "XML Sitemap";
      }
    }

    #endregion

    #region Methods

    public override void Build(SitemapCreator creator, SitemapCreatorProject project, NameValueCollection values)
    {
      string fileName;

      // Path.Combine keeps a relative "sitemap.xml" inside the project's base folder. An absolute
      // value such as "D:\site\sitemap.xml" replaces the base folder entirely.
      fileName = Path.Combine(GetBaseFolder(project), values["BuildFile"]);

      base.Build(creator, project, values);

      if (string.IsNullOrEmpty(fileName))
      {
        throw new ApplicationException("There was a problem building the sitemap: the build file was not specified");
      }

      // This must be assigned before SaveFile runs, because WriteXml reads it through
      // HandleFolder.
      this._rootFolder = values["RootDirectory"];

      // The delegate writes the XML to the path it is given. It then calls PromptForPath on the
      // target folder and, if the project asks for it, clears the read-only attribute.
      TempFile.SaveFile(fileName, delegate(string path) {
                                    using(Stream stream = File.OpenWrite(path))
                                    {
                                      this.WriteXml(stream);
                                    }

                                    BuildHelpers.PromptForPath(Path.GetDirectoryName(fileName));

                                    if (project.ForceReadOnlyOverwrite)
                                    {
                                      BuildHelpers.RemoveReadOnlyAttribute(fileName);
                                    }
                                  });

      // The file is recorded as a result only after SaveFile returns without throwing.
      base.AddResultFileName(fileName);
    }

    public override bool CanBuild(NameValueCollection values)
    {
      // A build needs only a non-empty BuildFile value; previewing needs nothing.
      return !string.IsNullOrEmpty(values["BuildFile"]);
    }

    public override bool CanPreview(NameValueCollection values)
    {
      return true;
    }

    public override void Initialize(ServiceContainer serviceContainer, StartupMode startupMode)
    {
      base.Initialize(serviceContainer, startupMode);

      // StartupMode is tested as a flag set, so any mode carrying the Design bit skips
      // registration.
      if ((startupMode & StartupMode.Design) == 0)
      {
        base.RegisterSettingsEditor(typeof(XmlProviderSettings));
      }
    }

    public override ProviderOutput Preview(SitemapCreator creator, SitemapCreatorProject project, NameValueCollection values)
    {
      MemoryStream stream;
      ProviderOutput output;

      base.Preview(creator, project, values);

      output = new ProviderOutput();

      // The XmlWriter inside WriteXml keeps the default CloseOutput of false, so this stream is
      // still open when it is rewound below.
      using(stream = new MemoryStream())
      {
        this.WriteXml(stream);

        // WriteXml leaves the position at the end, so without this seek ReadToEnd would return an
        // empty string.
        stream.Seek(0, SeekOrigin.Begin);

        // StreamReader detects the UTF-8 byte order mark that WriteXml emits, so Data holds only
        // the text.
        using(StreamReader reader = new StreamReader(stream))
        {
          output.Data = reader.ReadToEnd();
        }

        output.MimeType = "text/xml";
      }

      return output;
    }

    private void WriteXml(Stream stream)
    {
      XmlWriterSettings xmlSettings;

      xmlSettings = new XmlWriterSettings();
      xmlSettings.Indent = true;
      xmlSettings.Encoding = Encoding.UTF8;

      using(XmlWriter writer = XmlWriter.Create(stream, xmlSettings))
      {
        writer.WriteStartDocument();
        writer.WriteComment(this.GetVersionString());
        writer.WriteStartElement("urlset", "http://www.sitemaps.org/schemas/sitemap/0.9");
        // The xsi and image prefixes are declared once on urlset, so the nested image elements can
        // reuse them.
        writer.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
        writer.WriteAttributeString("xsi", "schemaLocation", null, "http://www.sitemaps.org/schemas/sitemap/0.9 http://www.sitemaps.org/schemas/sitemap/0.9/sitemap.xsd");
        writer.WriteAttributeString("xmlns", "image", null, "http://www.google.com/schemas/sitemap-image/1.1");
        this.HandleFolder(writer, this.Sitemap);
        writer.WriteEndElement();
        writer.WriteEndDocument();
      }
    }

    private void HandleFolder(XmlWriter writer, Folder folder)
    {
      // Each page that is not excluded yields one url element, with loc taken from page.Uri.
      foreach(Page page in folder.Pages.Where(o => !o.IsExcluded))
      {
        writer.WriteStartElement("url");
        writer.WriteElementString("loc", page.Uri);

        if (!string.IsNullOrEmpty(this._rootFolder))
        {
          writer.WriteElementString("changefreq", this._rootFolder);
        }

        // Rules are matched against page.Uri while the link map is indexed by OriginalUri. new Uri
        // throws UriFormatException for a relative or malformed string.
        if (this.Project.Rules.IsMatchFor(new Uri(page.Uri), RuleOption.LinkedFiles) && this.Project.LinkMap[page.OriginalUri].HasOutgoingLinks)
        {
          LinkInfo[] imagesInfo;

          imagesInfo = this.Project.LinkMap[page.OriginalUri].GetOutgoingLinks();

          foreach (LinkInfo imageInfo in imagesInfo.Where(o => o.ContentType.StartsWith("text/html") && o.SourceTag != HtmlTag.A && o.SkipReason != SkipReason.MatchesRulePattern))
          {
            // A prefix with a null namespace makes XmlWriter resolve "image" to the namespace
            // declared on urlset.
            writer.WriteStartElement("image", "image", null);

            writer.WriteElementString("image", "loc", null, UriHelpers.ToRawString(imageInfo.Uri));

            if (!string.IsNullOrEmpty(imageInfo.DocumentTitle))
            {
              writer.WriteElementString("image", "caption", null, imageInfo.DocumentTitle);
            }

            writer.WriteEndElement();
          }
        }

        writer.WriteEndElement();
      }

      // Pages come before subfolders, so a folder's own urls precede those of its children. An
      // excluded folder drops its whole subtree.
      foreach(Folder childFolder in folder.Folders.Where(o => !o.IsExcluded))
      {
        this.HandleFolder(writer, childFolder);
      }
    }

    #endregion

    #region Instance Fields

    /// <summary>
    /// Set from the "RootDirectory" value in Build; a null or empty value writes no changefreq
    /// element.
    /// </summary>
    private string _rootFolder;

    #endregion
  }
}
