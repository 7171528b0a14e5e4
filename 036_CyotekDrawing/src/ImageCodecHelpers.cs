using System;
using System.Collections.Generic;
using System.Drawing.Imaging;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Public class for getting codecs for image formats.
  /// </summary>
  public static class ImageCodecHelpers
  {
    #region Static Fields

    /// <summary>
    /// Keyed by the boxed enum value. A null codec is also stored, so an unmatched value is not
    /// looked up again by reflection.
    /// </summary>
    private static readonly IDictionary<object, ImageCodecInfo> _codecCache;

    private static readonly object _lock;

    #endregion Static Fields

    #region Constructors

    static ImageCodecHelpers()
    {
      _codecCache = new Dictionary<object, ImageCodecInfo>();
      _lock = new object();
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Attempts to retrieve the ImageCodecInfo object representing the codec used by the specified ImageFormat
    /// </summary>
    /// <param name="format">The image format to search against.</param>
    /// <returns>An ImageCodecInfo object representing the codec. If not found, the method returns null.</returns>
    public static ImageCodecInfo GetImageCodec(ImageFormat format)
    {
      if (format == null)
      {
        throw new ArgumentNullException(nameof(format));
      }

      // Matches on the format's Guid, so any ImageFormat with the same Guid resolves to the same
      // encoder.
      return GetImageCodec(format.Guid);
    }

    /// <summary>
    /// Attempts to retrieve the ImageCodecInfo object representing the encoder with the specified guid.
    /// </summary>
    /// <param name="formatId">GUID that identifies the encoder to retrieve info about. See <see cref="ImageFormat.Guid"/>.</param>
    /// <returns>An ImageCodecInfo object representing the codec. If not found, the method returns null.</returns>
    public static ImageCodecInfo GetImageCodec(Guid formatId)
    {
      ImageCodecInfo result;
      ImageCodecInfo[] encoders;

      result = null;
      // Only encoders are searched. A format with just a decoder yields null.
      encoders = ImageCodecInfo.GetImageEncoders();
      for (int i = 0; i < encoders.Length; i++)
      {
        ImageCodecInfo item;

        item = encoders[i];

        // The first encoder with a matching FormatID wins. If none matches, result stays null.
        if (item.FormatID == formatId)
        {
          result = item;
          break;
        }
      }

      return result;
    }

    /// <summary>
    /// Attempts to find the codec used for encoding an image format enum value.
    /// </summary>
    /// <typeparam name="T">Type of enum to retrieve the codec for.</typeparam>
    /// <param name="format">The enum value to retrieve the codec for.</param>
    /// <returns>An ImageCodecInfo object representing the codec. If not found, the method returns null.</returns>
    public static ImageCodecInfo GetImageCodec<T>(T format)
    {
      EncoderGuidAttribute attribute;
      ImageCodecInfo result;

      if (!_codecCache.TryGetValue(format, out result))
      {
        // Reads the attribute from the enum field named by the value. A value with no attribute
        // caches null.
        attribute = Attribute.GetCustomAttribute(format.GetType().GetField(format.ToString()), typeof(EncoderGuidAttribute)) as EncoderGuidAttribute;
        result = attribute == null ? null : GetImageCodec(attribute.EncoderId);

        lock (_lock)
        {
          // Checked again under the lock because another thread may have added this key after the
          // first lookup. Add throws on a duplicate key.
          if (!_codecCache.ContainsKey(format))
          {
            _codecCache.Add(format, result);
          }
        }
      }

      return result;
    }

    #endregion Methods
  }
}
