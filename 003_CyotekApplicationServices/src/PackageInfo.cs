using System;
using System.Diagnostics;
using System.Drawing;
using System.Reflection;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Provides information about a package to be hosted by an <see cref="IApplicationPackageHost"/>.
  /// </summary>
  /// <remarks>This class can be used to take a <see cref="IPackageInfo"/> interface and combine it with a <see cref="Assembly"/> object.</remarks>
  public class PackageInfo : IPackageInfo
  {
    #region Fields

    private string _author;
    private string _copyright;
    private string _description;
    private string _displayName;
    private Image _image;
    private string _name;
    private Version _version;
    private Uri _websiteUri;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="PackageInfo"/> class.
    /// </summary>
    public PackageInfo()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PackageInfo"/> class.
    /// </summary>
    /// <param name="host">The <see cref="Assembly"/> instance the package information represents.</param>
    /// <param name="baseInfo">The <see cref="IPackageInfo"/> instance to pull information from.</param>
    public PackageInfo(Assembly host, IPackageInfo baseInfo)
    {
      // Values from baseInfo are copied first; the assembly's attributes and file version info are
      // consulted only for members that are still null or empty afterwards.
      this.Author = baseInfo.Author;
      this.Copyright = baseInfo.Copyright;
      // Indexing [0] throws IndexOutOfRangeException when baseInfo has no description and the
      // assembly lacks AssemblyDescriptionAttribute.
      this.Description = baseInfo.Description ?? ((AssemblyDescriptionAttribute)host.GetCustomAttributes(typeof(AssemblyDescriptionAttribute), false)[0]).Description;
      this.Version = baseInfo.Version;
      this.DisplayName = baseInfo.DisplayName;

      // An explicit website from baseInfo wins over the assembly attribute.
      if(baseInfo.WebsiteUri != null)
      {
        this.WebsiteUri = baseInfo.WebsiteUri;
      }
      else
      {
        AssemblyUriAttribute[] uri;

        uri = (AssemblyUriAttribute[])host.GetCustomAttributes(typeof(AssemblyUriAttribute), false);
        // AssemblyUriAttribute disallows multiple use, so the array holds zero or one entry; with
        // none, WebsiteUri stays null.
        if(uri.Length == 1)
        {
          this.WebsiteUri = uri[0].Uri;
        }
      }

      this.Image = baseInfo.Image;
      // The package name falls back to the name PackageManager derives from the host assembly.
      this.PackageName = baseInfo.PackageName ?? PackageManager.GetPackageName(host);

      if(this.Image == null)
      {
        AssemblyImageAttribute[] images;

        images = (AssemblyImageAttribute[])host.GetCustomAttributes(typeof(AssemblyImageAttribute), false);

        // Any failure while loading or cloning the embedded image leaves Image null rather than
        // failing construction.
        try
        {
          this.Image = images.Length == 1 ? AssemblyResourceHelpers.GetFirstImage(host, images[0].ResourceName) : null;
        }
        catch
        {
          this.Image = null;
        }
      }

      // File version info is read only when at least one of these four values is missing, avoiding
      // the file access otherwise.
      if(String.IsNullOrEmpty(this.Author) || String.IsNullOrEmpty(this.Copyright) || String.IsNullOrEmpty(this.DisplayName) || this.Version == null)
      {
        FileVersionInfo version;

        // This needs host.Location to be a file path; an assembly loaded from bytes has an empty
        // Location.
        version = FileVersionInfo.GetVersionInfo(host.Location);

        if(String.IsNullOrEmpty(this.Author))
        {
          this.Author = version.CompanyName;
        }

        if(String.IsNullOrEmpty(this.Copyright))
        {
          this.Copyright = version.LegalCopyright;
        }

        if(String.IsNullOrEmpty(this.DisplayName))
        {
          this.DisplayName = version.FileDescription;
        }

        if(this.Version == null)
        {
          this.Version = new Version(version.FileVersion);
        }
      }
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Gets a <see cref="PackageInfo"/> object from an <see cref="Assembly"/>.
    /// </summary>
    /// <param name="assembly">The assembly object.</param>
    /// <returns>A PackageInfo object, or null.</returns>
    public static IPackageInfo GetPackageInfo(Assembly assembly)
    {
      return GetPackageInfo((ICustomAttributeProvider)assembly);
    }

    /// <summary>
    /// Gets a <see cref="PackageInfo" /> object from a <see cref="Type" />.
    /// </summary>
    /// <param name="type">The type object.</param>
    /// <returns>A PackageInfo object, or null.</returns>
    public static IPackageInfo GetPackageInfo(Type type)
    {
      IPackageInfo result;

      // An attribute on the type itself takes precedence over one on its assembly.
      result = GetPackageInfo((ICustomAttributeProvider)type);

      if(result == null)
      {
        result = GetPackageInfo(type.Assembly);
      }

      return result;
    }

    /// <summary>
    /// Gets a <see cref="PackageInfo"/> object from an arbitrary object.
    /// </summary>
    /// <param name="source">The source object.</param>
    /// <returns>A PackageInfo object, or null.</returns>
    /// <remarks>If <paramref name="source"/> implements <see cref="IPackageInfo"/>, it is returned as is. Otherwise, the method attempts to call it's value for <see cref="Object.GetType"/> as an <see cref="ICustomAttributeProvider"/>.</remarks>
    public static IPackageInfo GetPackageInfo(object source)
    {
      IPackageInfo result;

      result = source as IPackageInfo;

      // An object that already implements IPackageInfo is returned unchanged, without inspecting
      // its type.
      if (!(source is IPackageInfo))
      {
        // A null source throws NullReferenceException here.
        result = GetPackageInfo(source.GetType());
      }

      return result;
    }

    private static IPackageInfo GetPackageInfo(ICustomAttributeProvider source)
    {
      object[] attributes;

      attributes = source.GetCustomAttributes(typeof(PackageInfoAttribute), false);

      // Anything other than exactly one PackageInfoAttribute yields null, so duplicates are
      // treated the same as absence.
      if(attributes.Length == 1)
      {
        // The cast requires PackageInfoAttribute to implement IPackageInfo.
        return (IPackageInfo)attributes[0];
      }

      return null;
    }

    #endregion Methods

    #region IPackageInfo Interface

    /// <summary>
    /// Gets or sets the author of the package.
    /// </summary>
    /// <value>The author.</value>
    public string Author
    {
      get
      {
        return _author;
      }
      set
      {
        _author = value;
      }
    }

    /// <summary>
    /// Gets or sets the copyright notice for the package.
    /// </summary>
    /// <value>The copyright notice.</value>
    public string Copyright
    {
      get
      {
        return _copyright;
      }
      set
      {
        _copyright = value;
      }
    }

    /// <summary>
    /// Gets or sets the description of the package.
    /// </summary>
    /// <value>The description of the package.</value>
    public string Description
    {
      get
      {
        return _description;
      }
      set
      {
        _description = value;
      }
    }

    /// <summary>
    /// Gets or sets the friendly name for the package.
    /// </summary>
    /// <value>The display name of the package.</value>
    public string DisplayName
    {
      get
      {
        return _displayName;
      }
      set
      {
        _displayName = value;
      }
    }

    /// <summary>
    /// Gets or sets an Image instance that represents the package.
    /// </summary>
    /// <value>The package image.</value>
    public Image Image
    {
      get
      {
        return _image;
      }
      set
      {
        _image = value;
      }
    }

    /// <summary>
    /// Gets or sets the package name.
    /// </summary>
    /// <value>The name of the package.</value>
    public string PackageName
    {
      get
      {
        return _name;
      }
      set
      {
        _name = value;
      }
    }

    /// <summary>
    /// Gets or sets the version of the package.
    /// </summary>
    /// <value>The version.</value>
    public Version Version
    {
      get
      {
        return _version;
      }
      set
      {
        _version = value;
      }
    }

    /// <summary>
    /// Gets or sets the website or online help location for the package.
    /// </summary>
    /// <value>The website URI.</value>
    public Uri WebsiteUri
    {
      get
      {
        return _websiteUri;
      }
      set
      {
        _websiteUri = value;
      }
    }

    #endregion IPackageInfo Interface
  }
}
