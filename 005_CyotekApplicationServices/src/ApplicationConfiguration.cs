using System;
using System.IO;
using Cyotek.ApplicationServices.PropertySystem;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Represents core services and objects for a <see cref="IApplication"/>.
  /// </summary>
  /// <example>
  /// The following example demonstrates accessing objects and services from the current application:
  /// <code language="cs">
  /// private void ExampleHandler(object sender, EventArgs e)
  /// {
  ///   // get a reference to the application instance
  ///   IApplication application;
  ///
  ///   application = sender as IApplication;
  ///
  ///   // get a reference from the property registry
  ///   IPropertyCategory options;
  ///   options = application.Configuration.Options;
  /// }
  /// </code>
  /// </example>
  public class ApplicationConfiguration : IApplicationConfiguration
  {
    #region Constructors

    public ApplicationConfiguration(IApplication application)
    {
      if (application == null)
      {
        throw new ArgumentNullException(@"application");
      }

      _application = application;
    }

    #endregion

    #region Fields

    private readonly IApplication _application;

    private ICommandRegistry _commandRegistry;

    private string _commonDataPath;

    private IDocumentRegistry _documentRegistry;

    private IExtensionRegistry _extensionRegistry;

    private IFileTypeRegistry _fileTypeRegistry;

    private IPropertyCategory _options;

    private string _samplesPath;

    private string _templatesPath;

    private string _userDataPath;

    private IWindowRegistry _windowRegistry;

    #endregion

    #region Properties

    /// <summary>
    /// Gets the command registry.
    /// </summary>
    /// <value>
    /// The command registry.
    /// </value>
    public ICommandRegistry CommandRegistry
    {
      // Registries are created lazily on first access; the plain null check is not synchronised,
      // so concurrent first calls could create two instances.
      get { return _commandRegistry ?? (_commandRegistry = new CommandRegistry(_application)); }
    }

    /// <summary>
    /// Gets or sets the common data path used by this application.
    /// </summary>
    /// <value>
    /// The common data path.
    /// </value>
    public virtual string CommonDataPath
    {
      get { return _commonDataPath ?? (_commonDataPath = ApplicationEnvironment.CommonSettingsFolder); }
      set { _commonDataPath = value; }
    }

    /// <summary>
    /// Gets the document registry.
    /// </summary>
    /// <value>
    /// The document registry.
    /// </value>
    public IDocumentRegistry DocumentRegistry
    {
      get { return _documentRegistry ?? (_documentRegistry = new DocumentRegistry(_application)); }
    }

    /// <summary>
    /// Gets the extension registry.
    /// </summary>
    /// <value>
    /// The extension registry.
    /// </value>
    public IExtensionRegistry ExtensionRegistry
    {
      get { return _extensionRegistry ?? (_extensionRegistry = new ExtensionRegistry(_application)); }
    }

    /// <summary>
    /// Gets the file type registry.
    /// </summary>
    /// <value>
    /// The file type registry.
    /// </value>
    public IFileTypeRegistry FileTypeRegistry
    {
      get { return _fileTypeRegistry ?? (_fileTypeRegistry = new FileTypeRegistry(_application)); }
    }

    /// <summary>
    /// Gets the options.
    /// </summary>
    /// <value>
    /// The options.
    /// </value>
    public IPropertyCategory Options
    {
      get { return _options ?? (_options = new RootPropertyCategory()); }
    }

    /// <summary>
    /// Gets or sets the path where the samples used by this application are stored.
    /// </summary>
    /// <value>
    /// The samples path.
    /// </value>
    public virtual string SamplesPath
    {
      // Derived from UserDataPath at first read and then fixed; changing UserDataPath afterwards
      // does not move an already computed samples path.
      get { return _samplesPath ?? (_samplesPath = Path.Combine(this.UserDataPath, "Samples")); }
      set { _samplesPath = value; }
    }

    /// <summary>
    /// Gets or sets the path where the templates used by this application are stored.
    /// </summary>
    /// <value>
    /// The templates path.
    /// </value>
    public virtual string TemplatesPath
    {
      // Like SamplesPath, this is cached once, so set UserDataPath before the first read if both
      // need to change.
      get { return _templatesPath ?? (_templatesPath = Path.Combine(this.UserDataPath, "Templates")); }
      set { _templatesPath = value; }
    }

    /// <summary>
    /// Gets or sets the user data path that should be used by this application.
    /// </summary>
    /// <value>
    /// The user data path.
    /// </value>
    public virtual string UserDataPath
    {
      // Assigning null resets the value, and the next read recomputes the roaming application data
      // default.
      get { return _userDataPath ?? (_userDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), ApplicationEnvironment.GetRelativePathFragment(false))); }
      set { _userDataPath = value; }
    }

    /// <summary>
    /// Gets the window registry.
    /// </summary>
    /// <value>
    /// The window registry.
    /// </value>
    public IWindowRegistry WindowRegistry
    {
      get { return _windowRegistry ?? (_windowRegistry = new WindowRegistry(_application)); }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Returns the specified fully qualified filename within the user data folder of the active application.
    /// </summary>
    /// <param name="baseName">The base filename to use.</param>
    /// <returns>
    /// The fully qualified filename of the specified file.
    /// </returns>
    public string GetUserDataFileName(string baseName)
    {
      string appName;

      // The executable name without its extension is the prefix, so file names are unique per host
      // executable.
      appName = Path.GetFileNameWithoutExtension(_application.ExecutablePath);

      return this.GetUserDataFileName(appName, baseName);
    }

    /// <summary>
    /// Returns the specified fully qualified filename within the user data folder of the the specified application.
    /// </summary>
    /// <param name="appName">The name of the application.</param>
    /// <param name="baseName">The base filename to use.</param>
    /// <returns>
    /// The fully qualified filename of the specified file.
    /// </returns>
    public string GetUserDataFileName(string appName, string baseName)
    {
      // The check is case-sensitive and culture-aware; with app "Foo", "ApplicationCache.x.dat"
      // becomes "FooApplicationCache.x.dat", while "Foo.dat" is left unchanged.
      if (!baseName.StartsWith(appName))
      {
        baseName = appName + baseName;
      }

      return Path.Combine(this.UserDataPath, baseName);
    }

    #endregion
  }
}
