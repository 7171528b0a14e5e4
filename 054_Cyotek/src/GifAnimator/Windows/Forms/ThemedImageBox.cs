using System;
using Cyotek.Windows.Forms;

namespace Cyotek.GifAnimator.Windows.Forms
{
  /// <summary>
  /// An <see cref="ImageBox"/> that shows images the way the animator settings ask for.
  /// </summary>
  public class ThemedImageBox : ImageBox
  {
    #region Methods

    public void CopySettingsFrom(IGifAnimatorSettings settings)
    {
      ImageBoxGridScale gridScale;

      this.InterpolationMode = settings.InterpolationMode;
      this.ShowPixelGrid = settings.ShowPixelGrid;
      this.SelectionColor = settings.SelectionColor;
      this.GridDisplayMode = settings.ShowTransparency ? ImageBoxGridDisplayMode.Image : ImageBoxGridDisplayMode.None;

      if (Enum.TryParse(settings.GridSize, true, out gridScale))
      {
        this.GridScale = gridScale;
      }
    }

    #endregion
  }
}
