/*
 * Loads an image embedded as a manifest resource in an assembly. GetFirstImage resolves a short or
 * full resource name through GetQualifiedResourceName, which counts dots with
 * GetMatchingTokenCount. It then opens the resource stream and returns a 32bpp ARGB copy made by
 * CloneImage. A name that resolves to nothing, or that has no stream, yields null rather than an
 * exception.
 */
using System;
using System.Drawing;
using System.IO;
using System.Reflection;

namespace Cyotek.ApplicationServices
{
  internal static class AssemblyResourceHelpers
  {
    #region Methods

    internal static Bitmap CloneImage(Image image)
    {
      Bitmap result;
      Size size;

      size = image.Size;

      result = new Bitmap(size.Width, image.Size.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

      // The source is drawn in pixel units onto a new bitmap of the same size, so the result holds
      // its own pixel data.
      using(Graphics graphics = Graphics.FromImage(result))
      {
        graphics.PageUnit = GraphicsUnit.Pixel;
        graphics.DrawImage(image, new Rectangle(Point.Empty, image.Size));
      }

      return result;
    }

    internal static int GetMatchingTokenCount(string input, char token)
    {
      int result;

      result = 0;

      if (!String.IsNullOrEmpty(input))
      {
        int index;

        index = -1;

        for (int i = 0; i < input.Length; i++)
        {
          // Each search starts one past the previous hit, so "a.b.png" with '.' finds indexes 1
          // and 3 and returns 2; null or empty input returns 0.
          index = input.IndexOf(token, index + 1);

          if (index == -1)
          {
            break;
          }

          result++;
        }
      }

      return result;
    }

    internal static Image GetFirstImage(Assembly assembly, string resourceName)
    {
      string qualified_name;
      Stream stream;

      if (assembly == null)
      {
        throw new ArgumentNullException(nameof(assembly));
      }

      if (String.IsNullOrEmpty(resourceName))
      {
        throw new ArgumentNullException(nameof(resourceName));
      }

      qualified_name = GetQualifiedResourceName(assembly, resourceName);
      stream = qualified_name != null ? assembly.GetManifestResourceStream(qualified_name) : null;

      return stream != null ? CloneImage(new Bitmap(stream)) : null;
    }

    internal static string GetQualifiedResourceName(Assembly assembly, string resourceName)
    {
      string result;
      string[] manifestResources;
      const string WILDCARD = "*.";
      int dotCount;
      int foundCount;

      result = null;
      dotCount = GetMatchingTokenCount(resourceName, '.');

      // Three or more dots are taken as an already qualified name and returned unchanged and
      // unchecked. Otherwise the first manifest name ending, ordinal and case-insensitive, with
      // the WILDCARD-prefixed name wins, or null if none does.
      if (dotCount < 3)
      {
        resourceName = WILDCARD + resourceName;

        manifestResources = assembly.GetManifestResourceNames();
        foundCount = manifestResources.Length;

        for (int i = 0; i < foundCount; i++)
        {
          if (manifestResources[i].EndsWith(resourceName, StringComparison.OrdinalIgnoreCase))
          {
            result = manifestResources[i];
            break;
          }
        }
      }
      else
      {
        result = resourceName;
      }

      return result;
    }

    #endregion Methods
  }
}
