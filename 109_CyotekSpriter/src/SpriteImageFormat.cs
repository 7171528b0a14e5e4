/*
 * Lists image formats and tags each one with metadata: Read and Write markers, a Description
 * string shaped like a file dialog filter entry, one DefaultExtension and one or more
 * AllowedExtension values. Members are declared alphabetically but numbered out of that order, so
 * stored or compared values depend on the explicit numbers, not on declaration position.
 * Browsable(false) hides a member from designers and property grids without removing its Read or
 * Write markers. Pbma/Pbmb, Pgma/Pgmb and Ppma/Ppmb share description and extensions, and only the
 * first of each pair is browsable, so looking up pbm, pgm or ppm matches two members.
 */
using System.ComponentModel;

namespace Cyotek.Spriter
{
  public enum SpriteImageFormat
  {
    /// <summary>
    /// Zero value, so an unassigned field of this type reads as Unknown; it has no Read, Write or
    /// extension attributes and is hidden from browsing.
    /// </summary>
    [Browsable(false)]
    Unknown = 0,

    /// <summary>
    /// Two extensions map here, so a file ending in rle resolves to Bmp, while bmp remains the
    /// default extension.
    /// </summary>
    [Read]
    [Write]
    [Description("Windows or OS/2 Bitmap File (*.bmp)")]
    [DefaultExtension("bmp")]
    [AllowedExtension("bmp")]
    [AllowedExtension("rle")]
    Bmp = 1,

    /// <summary>
    /// Carries Read but no Write, and is also hidden from browsing; other members without Write,
    /// such as Dds, Psd or Raw, are likewise marked read-only.
    /// </summary>
    [Read]
    [Description("Dr. Halo (*.cut)")]
    [DefaultExtension("cut")]
    [AllowedExtension("cut")]
    [Browsable(false)]
    Cut = 22,

    [Read]
    [Description("DirectDraw Surface (*.dds)")]
    [DefaultExtension("dds")]
    [AllowedExtension("dds")]
    Dds = 25,

    [Read]
    [Write]
    [Description("OpenEXR format (*.exr)")]
    [DefaultExtension("exr")]
    [AllowedExtension("exr")]
    Exr = 30,

    [Read]
    [Description("Raw Fax format CCITT G3 (*.g3)")]
    [DefaultExtension("g3")]
    [AllowedExtension("g3")]
    Faxg3 = 28,

    [Read]
    [Write]
    [Description("Graphics Interchange Format (*.gif)")]
    [DefaultExtension("gif")]
    [AllowedExtension("gif")]
    Gif = 26,

    /// <summary>
    /// Hidden from browsing even though it carries both Read and Write.
    /// </summary>
    [Read]
    [Write]
    [Description("High Dynamic Range (*.hdr)")]
    [DefaultExtension("hdr")]
    [AllowedExtension("hdr")]
    [Browsable(false)]
    Hdr = 27,

    [Read]
    [Write]
    [Description("Windows Icon (*.ico)")]
    [DefaultExtension("ico")]
    [AllowedExtension("ico")]
    Ico = 2,

    /// <summary>
    /// J2K and Jp2 both allow j2k and j2c, so those extensions match two members; only Jp2 is
    /// browsable, and each keeps its own default extension.
    /// </summary>
    [Read]
    [Write]
    [Browsable(false)]
    [Description("JPEG-2000 format (*.j2k, *.j2c)")]
    [DefaultExtension("j2k")]
    [AllowedExtension("j2k")]
    [AllowedExtension("j2c")]
    J2K = 31,

    [Read]
    [Write]
    [Description("JPEG Network Graphics (*.jng)")]
    [DefaultExtension("jng")]
    [AllowedExtension("jng")]
    Jng = 4,

    [Read]
    [Write]
    [Description("JPEG-2000 format (*.jp2)")]
    [DefaultExtension("jp2")]
    [AllowedExtension("j2k")]
    [AllowedExtension("j2c")]
    [AllowedExtension("jp2")]
    Jp2 = 32,

    /// <summary>
    /// Four extensions map to Jpg, with jpg chosen as the default.
    /// </summary>
    [Read]
    [Write]
    [Description("Independent JPEG Group (*.jpg, *.jif, *.jpeg, *.jpe)")]
    [DefaultExtension("jpg")]
    [AllowedExtension("jpg")]
    [AllowedExtension("jpeg")]
    [AllowedExtension("jpe")]
    [AllowedExtension("jif")]
    Jpg = 3,

    [Read]
    [Description("Commodore 64 Koala format (*.koa)")]
    [DefaultExtension("koa")]
    [AllowedExtension("koa")]
    Koa = 5,

    [Read]
    [Description("Amiga IFF (*.iif, *.lbm)")]
    [DefaultExtension("lbm")]
    [AllowedExtension("iif")]
    [AllowedExtension("lbm")]
    Lbm = 6,

    [Read]
    [Description("Multiple Network Graphics (*.mng)")]
    [DefaultExtension("mng")]
    [AllowedExtension("mng")]
    Mng = 7,

    // ReSharper disable once InconsistentNaming
    [Read]
    [Write]
    [Description("Portable Bitmap (*.pbm)")]
    [DefaultExtension("pbm")]
    [AllowedExtension("pbm")]
    Pbma = 8,

    // ReSharper disable once InconsistentNaming
    [Read]
    [Write]
    [Browsable(false)]
    [Description("Portable Bitmap (*.pbm)")]
    [DefaultExtension("pbm")]
    [AllowedExtension("pbm")]
    Pbmb = 9,

    [Read]
    [Description("Kodak PhotoCD (*.pcd)")]
    [DefaultExtension("pcd")]
    [AllowedExtension("pcd")]
    Pcd = 10,

    [Read]
    [Description("Zsoft Paintbrush PCX bitmap format (*.pcx)")]
    [DefaultExtension("pcx")]
    [AllowedExtension("pcx")]
    Pcx = 11,

    [Read]
    [Write]
    [Description("Portable FloatMap (*.pfm)")]
    [DefaultExtension("pfm")]
    [AllowedExtension("pfm")]
    Pfm = 33,

    // ReSharper disable once InconsistentNaming
    [Read]
    [Write]
    [Description("Portable Graymap (*.pgm)")]
    [DefaultExtension("pgm")]
    [AllowedExtension("pgm")]
    Pgma = 12,

    // ReSharper disable once InconsistentNaming
    [Read]
    [Write]
    [Browsable(false)]
    [Description("Portable Graymap (*.pgm)")]
    [DefaultExtension("pgm")]
    [AllowedExtension("pgm")]
    Pgmb = 13,

    [Read]
    [Description("Macintosh PICT (*.pict)")]
    [DefaultExtension("pict")]
    [AllowedExtension("pict")]
    Pict = 34,

    [Read]
    [Write]
    [Description("Portable Network Graphics (*.png)")]
    [DefaultExtension("png")]
    [AllowedExtension("png")]
    Png = 14,

    // ReSharper disable once InconsistentNaming
    [Read]
    [Write]
    [Description("Portable Pixelmap (*.ppm)")]
    [DefaultExtension("ppm")]
    [AllowedExtension("ppm")]
    Ppma = 15,

    // ReSharper disable once InconsistentNaming
    [Read]
    [Write]
    [Browsable(false)]
    [Description("Portable Pixelmap (*.ppm)")]
    [DefaultExtension("ppm")]
    [AllowedExtension("ppm")]
    Ppmb = 16,

    [Read]
    [Description("Adobe Photoshop (*.psd)")]
    [DefaultExtension("psd")]
    [AllowedExtension("psd")]
    Psd = 21,

    [Read]
    [Description("Sun Rasterfile (*.ras)")]
    [DefaultExtension("ras")]
    [AllowedExtension("ras")]
    Ras = 17,

    [Read]
    [Description("RAW camera image (*.*)")]
    [DefaultExtension("raw")]
    [AllowedExtension("raw")]
    Raw = 35,

    [Read]
    [Description("Silicon Graphics SGI image format (*.sgi)")]
    [DefaultExtension("sgi")]
    [AllowedExtension("sgi")]
    Sgi = 29,

    [Read]
    [Write]
    [Description("Truevision Targa files (*.tga, *.targa)")]
    [DefaultExtension("tga")]
    [AllowedExtension("tga")]
    [AllowedExtension("targa")]
    Tga = 18,

    /// <summary>
    /// Default extension is tiff, the longer of its two allowed forms, whereas Jpg defaults to its
    /// shorter form.
    /// </summary>
    [Read]
    [Write]
    [Description("Tagged Image File Format (*.tif, *.tiff)")]
    [DefaultExtension("tiff")]
    [AllowedExtension("tif")]
    [AllowedExtension("tiff")]
    Tiff = 19,

    [Read]
    [Write]
    [Description("Wireless Bitmap (*.wbmp)")]
    [DefaultExtension("wbmp")]
    [AllowedExtension("wbmp")]
    Wbmp = 20,

    [Read]
    [Description("X11 Bitmap Format (*.xbm)")]
    [DefaultExtension("xbm")]
    [AllowedExtension("xbm")]
    Xbm = 23,

    [Read]
    [Write]
    [Description("X11 Pixmap Format (*.xpm)")]
    [DefaultExtension("xpm")]
    [AllowedExtension("xpm")]
    Xpm = 24,

    /// <summary>
    /// Highest value, 36; because the numbers do not follow declaration order, a new member needs a
    /// value that is not already taken.
    /// </summary>
    [Read]
    [Write]
    [Description("WebP (*.webp)")]
    [DefaultExtension("webp")]
    [AllowedExtension("webp")]
    Webp = 36
  }
}
