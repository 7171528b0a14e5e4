using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.GifAnimator.ApplicationServices
{
  internal static class ClipboardHelpers
  {
    #region Static Methods

    /// <summary>
    /// Places the image on the clipboard; returns false when there is no image to copy.
    /// </summary>
    public static bool CopyImage(Image image)
    {
      bool result;

      result = image != null;

      if (result)
      {
        Clipboard.SetImage(image);
      }

      return result;
    }

    #endregion
  }
}
