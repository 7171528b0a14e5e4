/*
 * Loads images embedded in the assembly under a fixed resource prefix, throwing ArgumentException
 * that names the full resource when it is missing.
 */
using System;
using System.Drawing;
using System.IO;

namespace Cyotek.Drawing.Imaging.Effects.Design
{
  internal static class ResourceHelpers
  {
    #region Properties

    public static Image SelectedAnchorEdge
    {
      // Each get reads the resource again and returns a new Bitmap.
      get { return GetResourceImage("SelectedAnchorEdge.png"); }
    }

    #endregion

    #region Methods

    private static Bitmap GetResourceImage(string name)
    {
      Stream stream;
      string resourceName;

      // The manifest name is the prefix followed by the file name, and the match is
      // case-sensitive.
      resourceName = string.Concat("Cyotek.Drawing.Imaging.Effects.Design.Resources.", name);
      stream = typeof(ResourceHelpers).Assembly.GetManifestResourceStream(resourceName);

      if (stream == null)
      {
        throw new ArgumentException(string.Format("Cannot find resource '{0}'.", resourceName));
      }

      return new Bitmap(stream);
    }

    #endregion
  }
}
