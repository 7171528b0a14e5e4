using System;
using System.Drawing;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Describes a package for display, such as in an about or plug-in list.
  /// </summary>
  public interface IPackageInfo
  {
    #region  Properties

    string Author { get; }

    string Copyright { get; }

    string Description { get; }

    string DisplayName { get; }

    /// <summary>
    /// Picture shown for the package.
    /// </summary>
    Image Image { get; }

    string PackageName { get; }

    /// <summary>
    /// Version number of the package.
    /// </summary>
    Version Version { get; }

    Uri WebsiteUri { get; }
    #endregion
  }
}
