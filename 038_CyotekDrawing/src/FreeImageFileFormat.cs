/*
 * Numbers the image formats of FreeImage; the attributes give some formats a default extension and
 * the extensions they accept. Members without attributes carry no extensions here, so a file name
 * cannot select them through these attributes.
 */
namespace Cyotek.Drawing
{
  /// <summary>
  /// Image file formats known to FreeImage; the values are those of FREE_IMAGE_FORMAT in FreeImage.h.
  /// The extension attributes let <see cref="FileFormat.GetFormatFromFileName{T}"/> pick a format from a file name.
  /// </summary>
  public enum FreeImageFileFormat
  {
    /// <summary>
    /// -1 stands for no format.
    /// </summary>
    Unknown = -1,

    [DefaultExtension("bmp"), AllowedExtension("bmp"), AllowedExtension("dib")]
    Bmp = 0,

    [DefaultExtension("ico"), AllowedExtension("ico")]
    Ico = 1,

    /// <summary>
    /// Besides .jpg, .jpeg and .jpe, .jif is accepted.
    /// </summary>
    [DefaultExtension("jpg"), AllowedExtension("jpg"), AllowedExtension("jpeg"), AllowedExtension("jpe"), AllowedExtension("jif")]
    Jpeg = 2,

    /// <summary>
    /// Jng, and the other members without attributes, have no extension listed.
    /// </summary>
    Jng = 3,

    Koa = 4,

    [DefaultExtension("iff"), AllowedExtension("iff"), AllowedExtension("lbm")]
    Iff = 5,

    Mng = 6,

    Pbm = 7,

    /// <summary>
    /// The "pbm" extension is on PbmRaw, not Pbm, so a .pbm name matches the raw variant.
    /// </summary>
    [DefaultExtension("pbm"), AllowedExtension("pbm")]
    PbmRaw = 8,

    Pcd = 9,

    [DefaultExtension("pcx"), AllowedExtension("pcx")]
    Pcx = 10,

    Pgm = 11,

    /// <summary>
    /// As with PBM, the "pgm" extension belongs to the raw variant.
    /// </summary>
    [DefaultExtension("pgm"), AllowedExtension("pgm")]
    PgmRaw = 12,

    [DefaultExtension("png"), AllowedExtension("png")]
    Png = 13,

    Ppm = 14,

    /// <summary>
    /// As with PBM, the "ppm" extension belongs to the raw variant.
    /// </summary>
    [DefaultExtension("ppm"), AllowedExtension("ppm")]
    PpmRaw = 15,

    Ras = 16,

    /// <summary>
    /// Both .tga and .targa match.
    /// </summary>
    [DefaultExtension("tga"), AllowedExtension("tga"), AllowedExtension("targa")]
    Targa = 17,

    [DefaultExtension("tif"), AllowedExtension("tif"), AllowedExtension("tiff")]
    Tiff = 18,

    Wbmp = 19,

    [DefaultExtension("psd"), AllowedExtension("psd")]
    Psd = 20,

    Cut = 21,

    Xbm = 22,

    Xpm = 23,

    [DefaultExtension("dds"), AllowedExtension("dds")]
    Dds = 24,

    [DefaultExtension("gif"), AllowedExtension("gif")]
    Gif = 25,

    [DefaultExtension("hdr"), AllowedExtension("hdr")]
    Hdr = 26,

    Faxg3 = 27,

    Sgi = 28,

    [DefaultExtension("exr"), AllowedExtension("exr")]
    Exr = 29,

    /// <summary>
    /// Both .j2k and .j2c match.
    /// </summary>
    [DefaultExtension("j2k"), AllowedExtension("j2k"), AllowedExtension("j2c")]
    J2K = 30,

    [DefaultExtension("jp2"), AllowedExtension("jp2")]
    Jp2 = 31,

    Pfm = 32,

    Pict = 33,

    Raw = 34,

    [DefaultExtension("webp"), AllowedExtension("webp")]
    Webp = 35
  }
}
