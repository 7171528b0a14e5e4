using System.Drawing;

namespace Cyotek.Drawing.Imaging.ColorReduction
{
  /// <summary>
  /// The palette and the per-pixel palette indices produced by a quantizer.
  /// </summary>
  public class ColorQuantizeResult
  {
    #region Constructors

    public ColorQuantizeResult(byte[] data, ArgbColorPalette palette, Size size, int transparentIndex)
    {
      this.Data = data;
      this.Palette = palette;
      this.Size = size;
      this.TransparentIndex = transparentIndex;
    }

    #endregion

    #region Properties

    public byte[] Data { get; }

    public ArgbColorPalette Palette { get; }

    public Size Size { get; }

    public int TransparentIndex { get; }

    #endregion

    #region Methods

    /// <summary>
    /// Creates an 8bpp indexed bitmap of the result.
    /// </summary>
    public Bitmap ToBitmap()
    {
      return IndexedBitmap.ToBitmap(this.Data, this.Palette, this.Size, this.TransparentIndex);
    }

    #endregion
  }
}
