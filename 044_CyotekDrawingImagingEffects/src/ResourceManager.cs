/*
 * Loads images, icons and cursors embedded in the plugin's own assembly by file name. The public
 * MenuIcon property goes through GetResourceImage, which opens a manifest stream with
 * GetResourceStream and wraps it in a Bitmap. The cursor and icon helpers do the same for their
 * own types.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Cyotek.Drawing.Imaging.Effects
{
  /// <summary>
  /// Provides easy access to resources required by the plugin, such as images and cursors.
  /// </summary>
  internal static class ResourceManager
  {
    #region Static Properties

    /// <summary>
    /// Each read creates a new Bitmap from a freshly opened resource stream.
    /// </summary>
    public static Image MenuIcon => GetResourceImage("menuicon.png");

    #endregion

    #region Static Methods

    private static Cursor GetResourceCursor(string name)
    {
      return new Cursor(GetResourceStream(name));
    }

    private static Icon GetResourceIcon(string name)
    {
      return new Icon(GetResourceStream(name));
    }

    private static Bitmap GetResourceImage(string name)
    {
      return new Bitmap(GetResourceStream(name));
    }

    private static Stream GetResourceStream(string name)
    {
      Assembly assembly;
      string location;
      Stream value;

      assembly = typeof(ResourceManager).Assembly;
      // Names are prefixed with the resources namespace, so "menuicon.png" becomes
      // "Cyotek.Drawing.Imaging.Effects.Resources.menuicon.png".
      location = "Cyotek.Drawing.Imaging.Effects.Resources." + name;
      value = assembly.GetManifestResourceStream(location);

      // A missing resource raises an exception here, so the wrappers never get a null stream.
      if (value == null)
      {
        throw new ArgumentException(string.Format("Cannot find resource '{0}'.", location));
      }

      return value;
    }

    #endregion
  }
}
