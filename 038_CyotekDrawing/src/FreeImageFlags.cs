namespace Cyotek.Drawing
{
  /// <summary>
  /// Flags passed to FreeImage when loading an image (FreeImage.h load flags).
  /// </summary>
  public enum FreeImageLoadFlags
  {
    Default = 0
  }

  /// <summary>
  /// Flags passed to FreeImage when saving an image (FreeImage.h save flags).
  /// </summary>
  public enum FreeImageSaveFlags
  {
    Default = 0
  }
}
