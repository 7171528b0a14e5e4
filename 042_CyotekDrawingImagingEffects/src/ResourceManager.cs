/*
 * Loads images, icons and cursors embedded in this assembly, resolving a short file name against a
 * fixed resource namespace prefix.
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
    #region Properties

    public static Image MenuIcon
    {
      // Each read builds a new Bitmap from a fresh resource stream.
      get { return GetResourceImage("menuicon.png"); }
    }

    #endregion

    #region Methods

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
      string resourceName;
      Stream result;

      assembly = typeof (ResourceManager).Assembly;
      resourceName = string.Concat("Cyotek.Drawing.Imaging.Effects.Resources.", name);
      result = assembly.GetManifestResourceStream(resourceName);

      // GetManifestResourceStream returns null for an unknown name; it is turned into an exception
      // carrying the full name, so callers never get null.
      if (result == null)
      {
        throw new ArgumentException(string.Format("Cannot find resource '{0}'.", resourceName));
      }

      return result;
    }

    #endregion
  }
}
