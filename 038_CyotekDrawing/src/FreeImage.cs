namespace Cyotek.Drawing
{
  #region using

  using System;
  using System.Drawing;
  using System.IO;
  using FreeImageAPI;

  #endregion

  /// <summary>
  /// Provides a number of static properties and methods that perform various image operations.
  /// </summary>
  [CLSCompliant(true)]
  public static class FreeImage
  {
    #region Public Methods

    /// <summary>
    /// Generates an image from the specified file.
    /// </summary>
    /// <param name="fileName">The filename of the file from which to create the image.</param>
    /// <returns>An Image created from the image file specified in <paramref name="fileName" />.</returns>
    /// <exception cref="System.ArgumentNullException"><paramref name="fileName" /> is <c>null</c> or empty.</exception>
    /// <exception cref="System.IO.FileNotFoundException"><paramref name="fileName" /> does not exist.</exception>
    /// <exception cref="System.IO.InvalidDataException">Image data was not loaded</exception>
    public static Bitmap FromFile(string fileName)
    {
      return FromFile(fileName, FreeImageLoadFlags.Default);
    }

    /// <summary>
    /// Generates an image from the specified file using the specifed load flags.
    /// </summary>
    /// <param name="fileName">The filename of the file from which to create the image.</param>
    /// <param name="flags">Load flags.</param>
    /// <returns>An Image created from the image file specified in <paramref name="fileName" />.</returns>
    /// <exception cref="System.ArgumentNullException"><paramref name="fileName" /> is <c>null</c> or empty.</exception>
    /// <exception cref="System.IO.FileNotFoundException"><paramref name="fileName" /> does not exist.</exception>
    /// <exception cref="System.IO.InvalidDataException">Image data was not loaded</exception>
    public static Bitmap FromFile(string fileName, FreeImageLoadFlags flags)
    {
      Bitmap image;

      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException(nameof(fileName));
      }

      if (!File.Exists(fileName))
      {
        throw new FileNotFoundException(string.Format(Resources.LoadFileFileNotFound, fileName), fileName);
      }

      try
      {
        // Only a missing native library falls back to the byte-signature loader; any other failure
        // from FreeImage, including a null handle, propagates to the caller.
        FIBITMAP image2 = FreeImageAPI.FreeImage.LoadEx(fileName, (FREE_IMAGE_LOAD_FLAGS)flags);

        // A null handle means FreeImage could not decode the file even though it exists, so this
        // is reported as invalid data rather than falling back.
        if (image2.IsNull)
        {
          throw new InvalidDataException(Resources.LoadImageFailedMessage);
        }

        // The bitmap is built from the native handle, so the handle is unloaded only after this
        // returns. If GetBitmap throws, the handle is not unloaded.
        image = FreeImageAPI.FreeImage.GetBitmap(image2);

        FreeImageAPI.FreeImage.Unload(image2);
      }
      catch (DllNotFoundException)
      {
        // The fallback only handles the formats it can recognise by signature and throws
        // InvalidDataException for anything else.
        image = FileFormatDetector.LoadBitmapFallback(fileName);
      }

      return image;
    }

    /// <summary>
    /// Gets the image format of the specified file.
    /// </summary>
    /// <param name="fileName">The filename of the specified file.</param>
    /// <returns>A <see cref="FreeImageFileFormat" /> representing the file format of <paramref name="fileName" />, or <see cref="FreeImageFileFormat.Unknown"/> on failure.</returns>
    public static FreeImageFileFormat GetImageFormat(string fileName)
    {
      FreeImageFileFormat fileFormat;

      try
      {
        fileFormat = (FreeImageFileFormat)FreeImageAPI.FreeImage.GetFileType(fileName, 0);
      }
      catch (DllNotFoundException)
      {
        // Without the native library the format comes from the file's leading and trailing bytes,
        // so the result may differ from what FreeImage would report.
        fileFormat = FileFormatDetector.DetectFormat(fileName);
      }
      catch
      {
        fileFormat = FreeImageFileFormat.Unknown;
      }

      return fileFormat;
    }

    /// <summary>
    /// True for any format recognised by FreeImage or the signature fallback. The file is not
    /// decoded.
    /// </summary>
    public static bool IsValidImage(string fileName)
    {
      return GetImageFormat(fileName) != FreeImageFileFormat.Unknown;
    }

    /// <summary>
    /// Saves this Image to the specified file.
    /// </summary>
    /// <param name="image">The source image.</param>
    /// <param name="fileName">The filename of the file where the image will be saved.</param>
    /// <exception cref="System.ArgumentException"><paramref name="image"/> could not be converted for saving.</exception>
    /// <exception cref="System.IO.InvalidDataException">the associated data cannot be saved to disk.</exception>
    public static void Save(Bitmap image, string fileName)
    {
      Save(image, fileName, FreeImageSaveFlags.Default);
    }

    /// <overloads>
    /// Saves this Image to the specified file.
    /// </overloads>
    /// <summary>
    /// Saves this image to the file with the specified name, in the specified format.
    /// </summary>
    /// <param name="image">The source image.</param>
    /// <param name="fileName">The filename of the file where the image will be saved.</param>
    /// <param name="format">The <see cref="FreeImageFileFormat" /> of the image to be saved. </param>
    /// <exception cref="System.ArgumentException"><paramref name="image"/> could not be converted for saving.</exception>
    /// <exception cref="System.IO.InvalidDataException">the associated data cannot be saved to disk.</exception>
    public static void Save(Bitmap image, string fileName, FreeImageFileFormat format)
    {
      Save(image, fileName, format, FreeImageSaveFlags.Default);
    }

    public static void Save(Bitmap image, string fileName, FreeImageSaveFlags flags)
    {
      // The format comes from the file name's extension. Png is used when the extension gives no
      // known format.
      Save(image, fileName, FileFormat.GetFormatFromFileName(fileName, FreeImageFileFormat.Png), flags);
    }

    public static void Save(Bitmap image, string fileName, FreeImageFileFormat format, FreeImageSaveFlags flags)
    {
      // This starts as a null handle so the finally block can always call Unload, even when
      // CreateFromBitmap throws before assigning.
      FIBITMAP dib = default(FIBITMAP);

      try
      {
        // This call needs the native library. There is no GDI+ fallback for saving, so a missing
        // library surfaces as DllNotFoundException.
        dib = FreeImageAPI.FreeImage.CreateFromBitmap(image);

        if (dib.IsNull)
        {
          throw new ArgumentException(Resources.SaveFailedMessage, nameof(image));
        }

        if (!FreeImageAPI.FreeImage.Save((FREE_IMAGE_FORMAT)format, dib, fileName, (FREE_IMAGE_SAVE_FLAGS)flags))
        {
          throw new InvalidDataException(Resources.SaveFailedMessage);
        }
      }
      finally
      {
        FreeImageAPI.FreeImage.Unload(dib);
      }
    }

    #endregion
  }
}
