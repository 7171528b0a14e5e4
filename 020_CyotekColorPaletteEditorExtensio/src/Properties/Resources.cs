using System.Drawing;
using System.Resources;

namespace Cyotek.ColorPaletteEditor.Extensions.PreviewImage.Properties
{
  /// <summary>
  /// The images of the preview dialog, read from Properties/Resources.resx.
  /// </summary>
  internal static class Resources
  {
    #region Fields

    private static readonly ResourceManager _resourceManager = new ResourceManager("Cyotek.ColorPaletteEditor.Extensions.PreviewImage.Properties.Resources", typeof(Resources).Assembly);

    #endregion

    #region Properties

    internal static Bitmap file_16x16 => (Bitmap)_resourceManager.GetObject(nameof(file_16x16));

    internal static Bitmap folder_16x16 => (Bitmap)_resourceManager.GetObject(nameof(folder_16x16));

    #endregion
  }
}
