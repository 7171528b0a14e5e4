using System;
using System.Drawing;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Provides meta data describing a plug-in or add-in.
  /// </summary>
  [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = false, Inherited = false)]
  public sealed class PackageInfoAttribute : Attribute, IPackageInfo
  {
    #region Fields

    private readonly string _author;

    private readonly bool _autoLoad;

    private readonly string _copyright;

    private readonly string _description;

    private readonly string _displayName;

    private readonly Version _version;

    private readonly Uri _websiteUri;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PackageInfoAttribute" /> class.
    /// </summary>
    public PackageInfoAttribute()
      : this(true)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PackageInfoAttribute" /> class.
    /// </summary>
    /// <param name="autoLoad">if set to <c>true</c> the plugin will be automatically loaded when the host application starts.</param>
    public PackageInfoAttribute(bool autoLoad)
    {
      // The parameterless constructor passes true, so packages auto load unless declared with
      // false. Only AutoLoad is set here; the other fields stay null.
      _autoLoad = autoLoad;
    }
    /// <summary>
    /// Initializes a new instance of the <see cref="PackageInfoAttribute" /> class.
    /// </summary>
    /// <param name="pluginSupportInfoProvider"><see cref="Type"/> representing
    /// a class that implements <see cref="IPackageInfo"/>.</param>
    public PackageInfoAttribute(Type pluginSupportInfoProvider)
      : this(true, pluginSupportInfoProvider)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PackageInfoAttribute" /> class.
    /// </summary>
    /// <param name="autoLoad">if set to <c>true</c> the plugin will be automatically loaded when the host application starts.</param>
    /// <param name="pluginSupportInfoProvider"><see cref="Type"/> representing
    /// a class that implements <see cref="IPackageInfo"/>.</param>
    public PackageInfoAttribute(bool autoLoad, Type pluginSupportInfoProvider)
      : this(autoLoad)
    {
      // Any failure to create or read the provider is caught here. This covers a null type, a
      // missing public parameterless constructor, a type that does not implement IPackageInfo, or
      // a property that throws.
      try
      {
        // The provider is instantiated every time the attribute is constructed. That happens
        // whenever the attribute is read back through reflection.
        IPackageInfo item = (IPackageInfo)Activator.CreateInstance(pluginSupportInfoProvider);

        _displayName = item.DisplayName;
        _author = item.Author;
        _copyright = item.Copyright;
        _version = item.Version;
        _websiteUri = item.WebsiteUri;
      }
      catch (Exception ex)
      {
        _displayName = ex.Message;
        _author = string.Empty;
        _copyright = string.Empty;
        _version = new Version(0, 0, 0, 0);
        _websiteUri = null;
      }
    }

    private PackageInfoAttribute(bool autoLoad, string displayName, string author, string copyright, string description, Version version, Uri websiteUri)
      : this(autoLoad)
    {
      _displayName = displayName;
      _author = author;
      _description = description;
      _copyright = copyright;
      _version = version;
      _websiteUri = websiteUri;
    }
    #endregion

    #region Instance Properties

    /// <summary>
    /// Gets a value indicating whether the plugin should be automatically loaded when the
    /// host application starts..
    /// </summary>
    /// <value><c>true</c> if auto load; otherwise, <c>false</c>.</value>
    public bool AutoLoad
    {
      get { return _autoLoad; }
    }

    /// <summary>
    /// Gets the author of the plug-in.
    /// </summary>
    /// <value>The author.</value>
    public string Author
    {
      get { return _author; }
    }

    /// <summary>
    /// Gets the copyright string for the plug-in.
    /// </summary>
    /// <value>The copyright.</value>
    public string Copyright
    {
      get { return _copyright; }
    }

    /// <summary>
    /// Gets the description for the plug-in.
    /// </summary>
    /// <value>The description.</value>
    public string Description
    {
      get { return _description; }
    }

    /// <summary>
    /// Gets the friendly name of the plug-in.
    /// </summary>
    /// <value>The name of the display.</value>
    public string DisplayName
    {
      get { return _displayName; }
    }

    /// <summary>
    /// Gets the version string for the plug-in.
    /// </summary>
    /// <value>The version.</value>
    public Version Version
    {
      get { return _version; }
    }

    /// <summary>
    /// Gets the website URI for the plug-in.
    /// </summary>
    /// <value>The website URI.</value>
    public Uri WebsiteUri
    {
      get { return _websiteUri; }
    }

    #endregion




    #region Implemented Interfaces

    #region IPackageInfo

    Image IPackageInfo.Image
    {
      // Attributes supply no image and no package name, so both are always null when read through
      // IPackageInfo.
      get { return null; }
    }

    string IPackageInfo.PackageName
    {
      get { return null; }
    }

    #endregion

    #endregion

  }
}
