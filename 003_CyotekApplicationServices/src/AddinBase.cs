using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Design;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices
{
  public abstract class AddinBase : IAddin, IPluginSupportInfo
  {
    #region Fields

    private string _authorName;

    private string _copyright;

    private Version _fileVersion;

    /// <summary>
    /// Only Initialize sets this, so an override of Initialize must call the base version or every
    /// service lookup fails.
    /// </summary>
    private ServiceContainer _serviceContainer;

    #endregion

    #region Properties

    /// <summary>
    /// Gets the application.
    /// </summary>
    /// <value>The application.</value>
    public IApplication Application => (IApplication)this._serviceContainer.GetService(typeof(IApplication));

    /// <summary>
    /// ServiceContainer.GetService returns null when no IViewerManager is registered, so this can
    /// be null.
    /// </summary>
    public IViewerManager ViewManager => (IViewerManager)this._serviceContainer.GetService(typeof(IViewerManager));

    /// <summary>
    /// Gets the object which acts as a service container for addins extended from <see cref="AddinBase" />.
    /// </summary>
    /// <value>The service container.</value>
    protected ServiceContainer ServiceContainer => this._serviceContainer;

    #endregion

    #region Methods

    public string GenerateManifestFile()
    {
      string fileName;

      // The manifest is written beside the addin's own assembly, so that folder must be writable.
      fileName = Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), Constants.ManifestFileName);

      this.GenerateManifestFile(fileName);

      return fileName;
    }

    public void GenerateManifestFile(string fileName)
    {
      FileVersionInfo info;
      Type type;

      type = GetType();

      info = FileVersionInfo.GetVersionInfo(type.Assembly.Location);

      PluginManifest manifest = new PluginManifest
      {
        Type = type.AssemblyQualifiedName,
        DisplayName = this.Title,
        Author = this.Author,
        Copyright = info.LegalCopyright,
        Description = this.Description,
        WebsiteUri = String.IsNullOrEmpty(this.AuthorUri) ? null : new Uri(this.AuthorUri)
      };

      manifest.Save(fileName);
    }

    public virtual void Dispose()
    {
    }

    public virtual void Initialize(ServiceContainer serviceContainer, StartupMode startupMode)
    {
      this._serviceContainer = serviceContainer;
    }

    public virtual void OnStartupComplete()
    {
    }

    #endregion

    #region IAddinInfo Interface

    public virtual string Author
    {
      get
      {
        if (this._authorName == null)
        {
          // The null check is the only cache marker, so if the helper returns null the lookup
          // repeats on every read.
          this._authorName = AssemblyHelpers.GetAssemblyAttribute<AssemblyCompanyAttribute>(GetType().Assembly, "AssemblyCompanyAttribute", e => e.Company);
        }

        return this._authorName;
      }
    }

    /// <summary>
    /// Gets the author URI.
    /// </summary>
    /// <value>The author URI.</value>
    public virtual string AuthorUri => String.Empty;

    public virtual string Description => string.Empty;

    public virtual string Name => this.GetType().FullName;

    public virtual Image SmallIcon => null;

    public virtual string Title => this.Name;

    #endregion

    string IPluginSupportInfo.Author => this.Author;

    string IPluginSupportInfo.Copyright
    {
      get
      {
        if (this._copyright == null)
        {
          string location;

          location = this.GetType().Assembly.Location;

          this._copyright = string.IsNullOrEmpty(location) || !File.Exists(location)
                             ? string.Empty
                             : FileVersionInfo.GetVersionInfo(location).LegalCopyright;
        }

        return this._copyright;
      }
    }

    string IPluginSupportInfo.Description => this.Description;

    string IPluginSupportInfo.DisplayName => this.Title;

    Image IPluginSupportInfo.Image => this.SmallIcon;

    Version IPluginSupportInfo.Version
    {
      get
      {
        Version result;

        result = this._fileVersion;

        if (result == null)
        {
          // This reads the assembly version from the assembly name, not the Win32 file version.
          this._fileVersion = result = this.GetType().Assembly.GetName().Version;
        }

        return result;
      }
    }

    Uri IPluginSupportInfo.WebsiteUri => String.IsNullOrEmpty(this.AuthorUri) ? null : new Uri(this.AuthorUri);
  }
}
