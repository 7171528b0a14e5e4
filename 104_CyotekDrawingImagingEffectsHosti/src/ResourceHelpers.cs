/*
 * Loads images and an icon embedded in this assembly by prefixing a fixed namespace to the file
 * name. Each property builds a new object from a freshly opened manifest stream on every read, so
 * repeated reads give separate objects.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace Cyotek.Drawing.Imaging.Effects.Hosting
{
  internal static class ResourceHelpers
  {
    #region Properties

    public static Image ErrorIcon
    {
      get { return GetResourceImage("ErrorIcon.png"); }
    }

    public static Icon Icon
    {
      get { return GetResourceIcon("icon.ico"); }
    }

    public static Image PreviewImage
    {
      get { return GetResourceImage("PreviewImage.png"); }
    }

    public static Image RevertToDefault
    {
      get { return GetResourceImage("RevertToDefault.png"); }
    }

    public static Image Save
    {
      get { return GetResourceImage("Save.png"); }
    }

    #endregion

    #region Methods

    private static Cursor GetResourceCursor(string name)
    {
      return new Cursor(ResourceHelpers.GetResourceStream(name));
    }

    private static Icon GetResourceIcon(string name)
    {
      return new Icon(ResourceHelpers.GetResourceStream(name));
    }

    private static Bitmap GetResourceImage(string name)
    {
      return new Bitmap(ResourceHelpers.GetResourceStream(name));
    }

    private static Stream GetResourceStream(string name)
    {
      Assembly assembly;
      string resourceName;
      Stream stream;

      assembly = typeof(ResourceHelpers).Assembly;
      // For example, "Save.png" becomes
      // "Cyotek.Drawing.Imaging.Effects.Hosting.Resources.Save.png", which must match the embedded
      // resource name exactly.
      resourceName = string.Concat("Cyotek.Drawing.Imaging.Effects.Hosting.Resources.", name);
      stream = assembly.GetManifestResourceStream(resourceName);

      // A missing resource raises an ArgumentException that names the full resource name that was
      // tried.
      if (stream == null)
      {
        throw new ArgumentException(string.Format("Cannot find resource '{0}'.", resourceName));
      }

      return stream;
    }

    #endregion
  }
}
