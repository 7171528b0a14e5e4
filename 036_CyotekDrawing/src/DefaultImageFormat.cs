/*
 * Image formats, each tagged with attributes for a display description, a default extension,
 * accepted extensions, an encoder GUID string and Read/Write markers. Default carries only a
 * description, so code reading the other attributes finds none on it.
 */
using System.ComponentModel;

namespace Cyotek.Drawing
{
  public enum DefaultImageFormat
  {
    [Description("(Default)")]
    Default = 0,

    /// <summary>
    /// Both .bmp and .rle are accepted here, with .bmp as the default extension.
    /// </summary>
    [Description("Windows Bitmap (.bmp)")]
    [DefaultExtension("bmp")]
    [AllowedExtension("bmp")]
    [AllowedExtension("rle")]
    [EncoderGuid("{b96b3cab-0728-11d3-9d7b-0000f81ef32e}")]
    [Read]
    [Write]
    Bmp = 1,

    [Description("Portable Networks Graphic (.png)")]
    [DefaultExtension("png")]
    [AllowedExtension("png")]
    [EncoderGuid("{b96b3caf-0728-11d3-9d7b-0000f81ef32e}")]
    [Read]
    [Write]
    Png = 2,

    [Description("Graphics Interchange Format (.gif)")]
    [DefaultExtension("gif")]
    [AllowedExtension("gif")]
    [EncoderGuid("{b96b3cb0-0728-11d3-9d7b-0000f81ef32e}")]
    [Read]
    [Write]
    Gif = 3,

    /// <summary>
    /// Jpeg and Tiff each accept two extension spellings, defaulting to the shorter one.
    /// </summary>
    [Description("Joint Photographics Experts Group (.jpg)")]
    [DefaultExtension("jpg")]
    [AllowedExtension("jpg")]
    [AllowedExtension("jpeg")]
    [EncoderGuid("{b96b3cae-0728-11d3-9d7b-0000f81ef32e}")]
    [Read]
    [Write]
    Jpeg = 4,

    [Description("Tagged Image File Format (.tiff)")]
    [DefaultExtension("tif")]
    [AllowedExtension("tif")]
    [AllowedExtension("tiff")]
    [EncoderGuid("{b96b3cb1-0728-11d3-9d7b-0000f81ef32e}")]
    [Read]
    [Write]
    Tiff = 5
  }
}
