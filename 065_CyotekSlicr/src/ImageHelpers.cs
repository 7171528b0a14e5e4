using System.Drawing;

namespace Cyotek.Slicr
{
  /// <summary>
  /// Image loading that leaves the file unlocked.
  /// </summary>
  public static class ImageHelpers
  {
    #region Static Methods

    public static Bitmap LoadUnlockedBitmap(string fileName)
    {
      return Cyotek.Drawing.Imaging.ImageFile.Load(fileName);
    }

    #endregion
  }
}
