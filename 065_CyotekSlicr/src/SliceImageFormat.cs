/*
 * Lists the image formats a slice can be saved as. Each member carries attributes: a display
 * description, read and write markers, a default file extension and the extensions accepted for
 * it. Zero stands for no specific format, and three names share that value. Every number is set
 * explicitly, so members can sit in any order, but changing a number changes what a stored numeric
 * value maps to. Some members carry Browsable(false), which hides them from property lists while
 * leaving them valid values.
 */
using System.ComponentModel;
using Cyotek.Drawing.Imaging;

namespace Cyotek.Slicr
{
  /// <summary>
  /// Specifies the image format to save a slice as.
  /// </summary>
  public enum SliceImageFormat
  {
    /// <summary>
    /// Default, None and Unknown are one value, so a switch can have a case for only one of them,
    /// and ToString on zero gives back just one of the three names. Browsable(false) keeps the two
    /// aliases out of property lists.
    /// </summary>
    [Description("(Default)")]
    Default = 0,

    // the project format (on a slice) or no format known (from a file name)
    [Browsable(false)]
    None = Default,

    [Browsable(false)]
    Unknown = Default,

    /// <summary>
    /// AllowedExtension can repeat on a member; Bmp accepts bmp and rle but its default extension
    /// is bmp.
    /// </summary>
    [Read]
    [Write]
    [DefaultExtension("bmp")]
    [AllowedExtension("bmp")]
    [AllowedExtension("rle")]
    [Description("Windows or OS/2 Bitmap File (*.bmp)")]
    Bmp = 1,

    /// <summary>
    /// Cut has a read marker but no write marker, and it is also hidden from browsing.
    /// </summary>
    [Read]
    [Browsable(false)]
    [DefaultExtension("cut")]
    [AllowedExtension("cut")]
    [Description("Dr. Halo (*.cut)")]
    Cut = 22,

    [Read]
    [DefaultExtension("dds")]
    [AllowedExtension("dds")]
    [Description("DirectDraw Surface (*.dds)")]
    Dds = 25,

    [Read]
    [Write]
    [DefaultExtension("exr")]
    [AllowedExtension("exr")]
    [Description("OpenEXR (*.exr)")]
    Exr = 30,

    [Read]
    [DefaultExtension("g3")]
    [AllowedExtension("g3")]
    [Description("Raw Fax format CCITT G3 (*.g3)")]
    Faxg3 = 28,

    [Read]
    [Write]
    [DefaultExtension("gif")]
    [AllowedExtension("gif")]
    [Description("Graphics Interchange Format (*.gif)")]
    Gif = 26,

    [Read]
    [Write]
    [Browsable(false)]
    [DefaultExtension("hdr")]
    [AllowedExtension("hdr")]
    [Description("High Dynamic Range (*.hdr)")]
    Hdr = 27,

    [Read]
    [Write]
    [DefaultExtension("ico")]
    [AllowedExtension("ico")]
    [Description("Windows Icon (*.ico)")]
    Ico = 2,

    [Read]
    [Write]
    [Browsable(false)]
    [DefaultExtension("j2k")]
    [AllowedExtension("j2k")]
    [AllowedExtension("j2c")]
    [Description("JPEG-2000 (*.j2k, *.j2c)")]
    J2K = 31,

    [Read]
    [Write]
    [DefaultExtension("jng")]
    [AllowedExtension("jng")]
    [Description("JPEG Network Graphics (*.jng)")]
    Jng = 4,

    /// <summary>
    /// Jp2 also accepts j2k and j2c, which J2K lists too, so those two extensions alone do not
    /// single out one member.
    /// </summary>
    [Read]
    [Write]
    [DefaultExtension("jp2")]
    [AllowedExtension("j2k")]
    [AllowedExtension("j2c")]
    [AllowedExtension("jp2")]
    [Description("JPEG-2000 (*.jp2)")]
    Jp2 = 32,

    /// <summary>
    /// The description text and the AllowedExtension list are separate, so editing one does not
    /// update the other.
    /// </summary>
    [Read]
    [Write]
    [DefaultExtension("jpg")]
    [AllowedExtension("jpg")]
    [AllowedExtension("jpeg")]
    [AllowedExtension("jpe")]
    [AllowedExtension("jif")]
    [Description("Independent JPEG Group (*.jpg, *.jif, *.jpeg, *.jpe)")]
    Jpeg = 3,

    [Read]
    [DefaultExtension("koa")]
    [AllowedExtension("koa")]
    [Description("Commodore 64 Koala (*.koa)")]
    Koa = 5,

    [Read]
    [DefaultExtension("lbm")]
    [AllowedExtension("iif")]
    [AllowedExtension("lbm")]
    [Description("Amiga IFF (*.iif, *.lbm)")]
    Lbm = 6,

    [Read]
    [DefaultExtension("mng")]
    [AllowedExtension("mng")]
    [Description("Multiple Network Graphics (*.mng)")]
    Mng = 7,

    /// <summary>
    /// Pbma and Pbmb have the same extensions and description. Only Pbmb is hidden, so a property
    /// list shows one Portable Bitmap entry while both values stay usable.
    /// </summary>
    [Read]
    [Write]
    [DefaultExtension("pbm")]
    [AllowedExtension("pbm")]
    [Description("Portable Bitmap (*.pbm)")]
    Pbma = 8,

    [Read]
    [Write]
    [Browsable(false)]
    [DefaultExtension("pbm")]
    [AllowedExtension("pbm")]
    [Description("Portable Bitmap (*.pbm)")]
    Pbmb = 9,

    [Read]
    [DefaultExtension("pcd")]
    [AllowedExtension("pcd")]
    [Description("Kodak PhotoCD (*.pcd)")]
    Pcd = 10,

    [Read]
    [DefaultExtension("pcx")]
    [AllowedExtension("pcx")]
    [Description("Zsoft Paintbrush PCX Bitmap (*.pcx)")]
    Pcx = 11,

    [Read]
    [Write]
    [DefaultExtension("pfm")]
    [AllowedExtension("pfm")]
    [Description("Portable FloatMap (*.pfm)")]
    Pfm = 33,

    /// <summary>
    /// Pgma and Pgmb follow the same pattern, with the second one hidden.
    /// </summary>
    [Read]
    [Write]
    [DefaultExtension("pgm")]
    [AllowedExtension("pgm")]
    [Description("Portable Graymap (*.pgm)")]
    Pgma = 12,

    [Read]
    [Write]
    [Browsable(false)]
    [DefaultExtension("pgm")]
    [AllowedExtension("pgm")]
    [Description("Portable Graymap (*.pgm)")]
    Pgmb = 13,

    [Read]
    [DefaultExtension("pict")]
    [AllowedExtension("pict")]
    [Description("Macintosh PICT (*.pict)")]
    Pict = 34,

    [Read]
    [Write]
    [DefaultExtension("png")]
    [AllowedExtension("png")]
    [Description("Portable Network Graphics (*.png)")]
    Png = 14,

    /// <summary>
    /// Ppma and Ppmb follow the same pattern, with the second one hidden.
    /// </summary>
    [Read]
    [Write]
    [DefaultExtension("ppm")]
    [AllowedExtension("ppm")]
    [Description("Portable Pixelmap (*.ppm)")]
    Ppma = 15,

    [Read]
    [Write]
    [Browsable(false)]
    [DefaultExtension("ppm")]
    [AllowedExtension("ppm")]
    [Description("Portable Pixelmap (*.ppm)")]
    Ppmb = 16,

    [Read]
    [DefaultExtension("psd")]
    [AllowedExtension("psd")]
    [Description("Adobe Photoshop (*.psd)")]
    Psd = 21,

    [Read]
    [DefaultExtension("ras")]
    [AllowedExtension("ras")]
    [Description("Sun Rasterfile (*.ras)")]
    Ras = 17,

    [Read]
    [DefaultExtension("raw")]
    [AllowedExtension("raw")]
    [Description("RAW (*.*)")]
    Raw = 35,

    [Read]
    [DefaultExtension("sgi")]
    [AllowedExtension("sgi")]
    [Description("Silicon Graphics SGI (*.sgi)")]
    Sgi = 29,

    [Read]
    [Write]
    [DefaultExtension("tga")]
    [AllowedExtension("tga")]
    [AllowedExtension("targa")]
    [Description("Truevision Targa (*.tga, *.targa)")]
    Tga = 18,

    /// <summary>
    /// Tiff saves with tiff even though tif is listed first, because the default comes from
    /// DefaultExtension and not from the first allowed extension.
    /// </summary>
    [Read]
    [Write]
    [DefaultExtension("tiff")]
    [AllowedExtension("tif")]
    [AllowedExtension("tiff")]
    [Description("Tagged Image File (*.tif, *.tiff)")]
    Tiff = 19,

    [Read]
    [Write]
    [DefaultExtension("wbmp")]
    [AllowedExtension("wbmp")]
    [Description("Wireless Bitmap (*.wbmp)")]
    Wbmp = 20,

    [Read]
    [DefaultExtension("xbm")]
    [AllowedExtension("xbm")]
    [Description("X11 Bitmap (*.xbm)")]
    Xbm = 23,

    [Read]
    [Write]
    [DefaultExtension("xpm")]
    [AllowedExtension("xpm")]
    [Description("X11 Pixmap (*.xpm)")]
    Xpm = 24,

    /// <summary>
    /// Values 1 to 36 are all taken, so a new format needs 37 or above. Reusing a number would make
    /// the new member an alias, the way None is.
    /// </summary>
    [Read]
    [Write]
    [DefaultExtension("webp")]
    [AllowedExtension("webp")]
    [Description("WebP (*.webp)")]
    Webp = 36
  }
}
