/*
 * Loads the package list from the application's static cache file, turning each cached tag
 * compound into a PackageInfo through LoadCachePackage.
 */
using System;
using Cyotek.ApplicationServices.Windows.Forms.Properties;
using Cyotek.Data.Nbt;
using Cyotek.DataServices.PackageServices;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public sealed class WindowsFormsPackageManager : PackageManager
  {
    #region  Constructors 

    public WindowsFormsPackageManager(IApplication application)
      : base(application)
    {
    }

    #endregion

    #region  Methods 

    protected override bool LoadCache()
    {
      return ApplicationCache.LoadCache(this.Application, ApplicationCache.GetCacheFileName(this.Application, Resources.StaticCacheFileName), this.Packages, this.LoadCachePackage);
    }

    /// <summary>
    /// Returns null for an entry whose display name is missing or empty; otherwise it reads every
    /// manifest field from its tag.
    /// </summary>
    private IPackageInfo LoadCachePackage(TagCompound e)
    {
      IPackageInfo result;
      string waitingForDisplayName;

      waitingForDisplayName = e.GetStringValue(Resources.StaticCachedManifestDisplayNameTag);

      if (!string.IsNullOrEmpty(waitingForDisplayName))
      {
        string uriAsString;

        // An empty website string gives a null WebsiteUri. The version string goes straight to the
        // Version constructor, which throws if it is missing or malformed.
        uriAsString = e.GetStringValue(Resources.StaticCachedManifestWebsiteTag);

        result = new PackageInfo()
        {
          PackageName = e.GetStringValue(Resources.StaticCachedManifestPackageNameTag),
          Author = e.GetStringValue(Resources.StaticCachedManifestAuthorTag),
          Copyright = e.GetStringValue(Resources.StaticCachedManifestCopyrightTag),
          Description = e.GetStringValue(Resources.StaticCachedManifestDescriptionTag),
          DisplayName = waitingForDisplayName,
          Image = ServiceHelpers.GetImage(e.GetByteArrayValue(Resources.StaticCachedManifestImageTag)),
          Version = new Version(e.GetStringValue(Resources.StaticCachedManifestVersionTag)),
          WebsiteUri = string.IsNullOrEmpty(uriAsString) ? null : new Uri(uriAsString)
        };
      }
      else
      {
        result = null;
      }

      return result;
    }

    #endregion
  }
}
