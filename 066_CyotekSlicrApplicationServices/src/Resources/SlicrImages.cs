using System.Drawing;

namespace Cyotek.Slicr.Resources
{
  /// <summary>
  /// Images of the Slicr controls (blank placeholders).
  /// </summary>
  internal static class SlicrImages
  {
    #region Properties

    public static Image TemplateSmall => new Bitmap(16, 16);

    #endregion
  }
}
