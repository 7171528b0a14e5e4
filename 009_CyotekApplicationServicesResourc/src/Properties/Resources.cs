using System.Drawing;

namespace Cyotek.ApplicationServices.ResourceManager.Properties
{
  /// <summary>
  /// Images of the preset bar buttons (blank placeholders).
  /// </summary>
  internal static class Resources
  {
    #region Properties

    internal static Bitmap BitmapResourceOne => new Bitmap(16, 16);

    internal static Bitmap BitmapResourceThree => new Bitmap(16, 16);

    internal static Bitmap BitmapResourceTwo => new Bitmap(16, 16);

    #endregion
  }
}
