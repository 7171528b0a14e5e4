using System;
using System.Drawing;

namespace Cyotek
{
  /// <summary>
  /// Provides descriptive information about a plugin.
  /// </summary>
  public interface IPluginSupportInfo
  {
    #region Properties

    /// <summary>
    /// Members describe a plugin for display. Image, Version and WebsiteUri are platform types.
    /// </summary>
    string Author { get; }

    string Copyright { get; }

    string Description { get; }

    string DisplayName { get; }

    Image Image { get; }

    Version Version { get; }

    Uri WebsiteUri { get; }

    #endregion
  }
}
