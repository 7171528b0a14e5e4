/*
 * Loads resources embedded in the assembly as manifest resources, exposing one image as a
 * property. Each typed helper wraps the stream from GetResourceStream, which adds the resource
 * namespace prefix to the name and throws ArgumentException when nothing is found under it.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Cyotek.Drawing.Imaging.Effects
{
  internal static class ResourceManager
  {
    #region Static Properties

    public static Image MenuIcon
    {
      get
      {
        // Each read builds a new Bitmap from a fresh stream, so each caller gets a separate
        // instance.
        return ResourceManager.GetResourceImage("menuicon.png");
      }
    }

    #endregion

    #region Static Methods

    private static Cursor GetResourceCursor(string name)
    {
      return new Cursor(ResourceManager.GetResourceStream(name));
    }

    private static Icon GetResourceIcon(string name)
    {
      return new Icon(ResourceManager.GetResourceStream(name));
    }

    private static Bitmap GetResourceImage(string name)
    {
      return new Bitmap(ResourceManager.GetResourceStream(name));
    }

    private static Stream GetResourceStream(string name)
    {
      Assembly assembly;
      string path;
      Stream stream;

      assembly = typeof(ResourceManager).Assembly;
      // For example, "menuicon.png" becomes
      // "Cyotek.Drawing.Imaging.Effects.Resources.menuicon.png", which must match the manifest
      // name as written.
      path = "Cyotek.Drawing.Imaging.Effects.Resources." + name;
      stream = assembly.GetManifestResourceStream(path);

      if (stream == null)
      {
        throw new ArgumentException(string.Format("Cannot find resource '{0}'.", path));
      }

      return stream;
    }

    #endregion
  }
}
