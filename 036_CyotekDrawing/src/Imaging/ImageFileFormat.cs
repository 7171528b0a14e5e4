/*
 * Lists the five formats ImageFile can save, each marked readable and writable, with one default
 * extension, the extensions it accepts and a description shaped like a file-dialog filter label.
 */
using System.ComponentModel;

namespace Cyotek.Drawing.Imaging
{
  /// <summary>
  /// Image file formats read and written through GDI+ by <see cref="ImageFile"/>.
  /// </summary>
  public enum ImageFileFormat
  {
    [Read, Write, DefaultExtension("png"), AllowedExtension("png"), Description("Portable Network Graphics (*.png)")]
    Png,

    [Read, Write, DefaultExtension("gif"), AllowedExtension("gif"), Description("Graphics Interchange Format (*.gif)")]
    Gif,

    /// <summary>
    /// Both .bmp and .dib match this member.
    /// </summary>
    [Read, Write, DefaultExtension("bmp"), AllowedExtension("bmp"), AllowedExtension("dib"), Description("Windows Bitmap (*.bmp)")]
    Bmp,

    /// <summary>
    /// The .jpg, .jpeg and .jpe extensions all match this member.
    /// </summary>
    [Read, Write, DefaultExtension("jpg"), AllowedExtension("jpg"), AllowedExtension("jpeg"), AllowedExtension("jpe"), Description("JPEG (*.jpg)")]
    Jpeg,

    [Read, Write, DefaultExtension("tif"), AllowedExtension("tif"), AllowedExtension("tiff"), Description("Tagged Image File Format (*.tif)")]
    Tiff
  }
}
