/*
 * Defines the crawler project type used for copying sites and gives static ways to recognise and
 * load saved project files. Each load creates a new WebCopyProjectLoader, while saving lives in
 * the companion extension methods.
 */
using System.IO;
using Cyotek.Data.Nbt;
using Cyotek.Web.Crawler;

namespace Cyotek.WebCopy
{
  /// <summary>
  /// Provides the settings and options to use when copying a website.
  /// </summary>
  public class WebCopyProject : WebCrawlerProject
  {
    #region Constructors

    public WebCopyProject()
      : base(WebCrawlerFeatureSupport.VaryByUrl | WebCrawlerFeatureSupport.VaryByHeaders)
    {
      this.AlwaysRequestLatestVersion = true;
      // Cleared last, so a new project starts out unmodified even if setting the property above
      // marks it dirty.
      this.IsDirty = false;
    }

    #endregion

    #region Methods

    /// <summary>
    /// The existence check runs first, so GetDocumentName is only called on a file that exists.
    /// </summary>
    public static bool IsProject(string fileName)
    {
      return File.Exists(fileName) &&
             NbtDocument.GetDocumentName(fileName) == typeof(WebCopyProject).FullName;
    }

    public static WebCopyProject Read(string fileName)
    {
      WebCopyProjectLoader loader;
      WebCopyProject project;

      loader = new WebCopyProjectLoader();
      project = loader.Read(fileName);

      return project;
    }

    public static WebCopyProject Read(Stream stream)
    {
      WebCopyProjectLoader loader;
      WebCopyProject project;

      loader = new WebCopyProjectLoader();
      project = loader.Read(stream);

      return project;
    }

    #endregion
  }
}
