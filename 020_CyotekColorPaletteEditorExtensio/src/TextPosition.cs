namespace Cyotek.ColorPaletteEditor.Extensions.PreviewImage
{
  /// <summary>
  /// Where a label is drawn relative to its swatch or the image.
  /// </summary>
  internal enum TextPosition
  {
    Left,

    Right,

    Top,

    Bottom
  }
}
