/*
 * Adds image helpers to Profile: a composite image from a shared cache, and large or small icons
 * taken from the source end point's definition.
 */
using System.Drawing;

namespace Cyotek.CopyTools.Editors
{
  public static class ProfileExtensions
  {
    #region Public Methods
    public static Image GetCompositeImage(this Profile profile, ImageSize size)
    {
      return ProfileImageCache.GetImage(profile, size);
    }

    public static Image GetLargeImage(this Profile profile)
    {
      // A null profile, or a profile with no Source, yields null instead of an image.
      EndPointConfiguration configuration = profile?.Source;

      return configuration?.Definition.LargeImage;
    }

    public static Image GetSmallImage(this Profile profile)
    {
      EndPointConfiguration configuration = profile?.Source;

      return configuration?.Definition.SmallImage;
    }
    #endregion Public Methods
  }
}
