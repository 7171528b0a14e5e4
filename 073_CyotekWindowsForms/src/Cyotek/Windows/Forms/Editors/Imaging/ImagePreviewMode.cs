namespace Cyotek.Windows.Forms.Editors.Imaging
{
  /// <summary>
  /// How <see cref="ImagePreviewControl"/> sizes its images.
  /// </summary>
  public enum ImagePreviewMode
  {
    Normal,

    Fit
  }
}
