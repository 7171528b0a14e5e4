/*
 * Identifies an image file's format by comparing bytes at the start of the file, and optionally at
 * its end, against a fixed, ordered list of signatures. It then loads any recognized format
 * through System.Drawing. DetectFormat opens the file once and tries each signature in list order,
 * reusing one 64-byte buffer. SeekMatch repositions the stream before every comparison, so no
 * check depends on where the previous one left off. The first signature whose header matches, and
 * whose trailer matches if it has one, decides the format; if none does, the result is Unknown.
 */
namespace Cyotek.Drawing
{
  #region using

  using System.Collections.Generic;
  using System.Drawing;
  using System.IO;

  #endregion

  /// <summary>
  /// Provides file type detection and image loading when native FreeImage isn't available
  /// </summary>
  internal static class FileFormatDetector
  {
    #region Private Classes

    /// <summary>
    /// Header bytes are compared starting at Offset from the start of the file, and trailer bytes
    /// against the file's last bytes; an entry of -1 in either array matches any byte.
    /// </summary>
    private class FormatSignature
    {
      #region Constructors

      /// <summary>
      /// An empty trailer array makes DetectFormat skip the end-of-file check entirely.
      /// </summary>
      public FormatSignature(FreeImageFileFormat format, int offset, int[] headerBytes)
        : this(format, offset, headerBytes, new int[] { })
      {
      }

      public FormatSignature(FreeImageFileFormat format, int offset, int[] headerBytes, int[] trailerBytes)
      {
        this.Format = format;
        this.Offset = offset;
        this.HeaderBytes = headerBytes;
        this.TrailerBytes = trailerBytes;
      }

      #endregion

      #region Public Properties

      public int[] TrailerBytes { get; }
      public FreeImageFileFormat Format { get; }
      public int Offset { get; }
      public int[] HeaderBytes { get; }

      #endregion
    }

    #endregion

    #region Private Fields

    /// <summary>
    /// List order matters, since DetectFormat stops at the first signature that fully matches.
    /// </summary>
    private static readonly List<FormatSignature> _formats;

    #endregion

    #region Constructors

    static FileFormatDetector()
    {
      const int bmpHeaderAddress = 0;
      const int gifHeaderAddress = 0;
      const int jpg1HeaderAddress = 0;
      const int jpg2HeaderAddress = 0;
      const int jpg3HeaderAddress = 0;
      const int jpgBodyAddress = 0;
      const int tiff1HeaderAddress = 0;
      const int tiff2HeaderAddress = 0;

      // Every header here must fit in the 64-byte buffer DetectFormat allocates; the longest has
      // 12 entries. In the JPEG headers, the two -1 entries at positions 4 and 5 accept any byte
      // values there.
      _formats = new List<FormatSignature>
                   {
                     new FormatSignature(FreeImageFileFormat.Png, gifHeaderAddress, new[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, new[] { 0x49, 0x45, 0x4E, 0x44, 0xAE, 0x42, 0x60, 0x82 }),
                     new FormatSignature(FreeImageFileFormat.Gif, gifHeaderAddress, new[] { 0x47, 0x49, 0x46, 0x38, 0x39, 0x61 }, new[] { 0x00, 0x3B }),
                     new FormatSignature(FreeImageFileFormat.Gif, gifHeaderAddress, new[] { 0x47, 0x49, 0x46, 0x38, 0x37, 0x61 }, new[] { 0x00, 0x3B }),

                     new FormatSignature(FreeImageFileFormat.Jpeg, jpg1HeaderAddress, new[] { 0xFF, 0xD8, 0xFF, 0xE1, -1, -1, 0x45, 0x78, 0x69, 0x66, 0x00 }, new[] { 0xFF, 0xD9 }),
                     new FormatSignature(FreeImageFileFormat.Jpeg, jpg2HeaderAddress, new[] { 0xFF, 0xD8, 0xFF, 0xE0, -1, -1, 0x4A, 0x46, 0x49, 0x46, 0x00 }, new[] { 0xFF, 0xD9 }),
                     new FormatSignature(FreeImageFileFormat.Jpeg, jpg3HeaderAddress, new[] { 0xFF, 0xD8, 0xFF, 0xE8, -1, -1, 0x53, 0x50, 0x49, 0x46, 0x46, 0x00 }, new[] { 0xFF, 0xD9 }),

                     new FormatSignature(FreeImageFileFormat.Jpeg, jpgBodyAddress, new[] { 0xFF, 0xD8, 0xFF, 0xE1, -1, -1, 0x45, 0x78, 0x69, 0x66, 0x00 }, new [] { 0x53, 0x45, 0x46, 0x54 }),

                     new FormatSignature(FreeImageFileFormat.Tiff, tiff1HeaderAddress, new[] { 0x49, 0x49, 0x2A, 0x00 }),
                     new FormatSignature(FreeImageFileFormat.Tiff, tiff2HeaderAddress, new[] { 0x49, 0x20, 0x49 }),

                     new FormatSignature(FreeImageFileFormat.Bmp, bmpHeaderAddress, new[] { 0x42, 0x4D })
                   };
    }

    #endregion

    #region Public Methods

    public static Bitmap LoadBitmapFallback(string fileName)
    {
      Bitmap image;
      FreeImageFileFormat format;

      // DetectFormat opens the file itself, so a missing or unreadable file fails here before
      // Bitmap.FromFile is reached.
      format = DetectFormat(fileName);

      switch (format)
      {
        case FreeImageFileFormat.Bmp:
        case FreeImageFileFormat.Gif:
        case FreeImageFileFormat.Jpeg:
        case FreeImageFileFormat.Png:
        case FreeImageFileFormat.Tiff:
          image = (Bitmap)Bitmap.FromFile(fileName);
          break;
        default:
          // Any format outside the five listed, including Unknown, is rejected rather than handed
          // to Bitmap.FromFile.
          throw new InvalidDataException(Resources.FileNotSupported);
      }

      return image;
    }

    public static FreeImageFileFormat DetectFormat(string fileName)
    {
      FreeImageFileFormat format = FreeImageFileFormat.Unknown;

      // Shared across all signatures; its length is the upper bound on any header or trailer
      // length.
      byte[] buffer = new byte[64];

      using (Stream stream = File.OpenRead(fileName))
      {
        foreach (FormatSignature signature in _formats)
        {
          int[] headerBytes = signature.HeaderBytes;
          int[] trailerBytes = signature.TrailerBytes;

          // The trailer is read only after the header matches, which avoids a second seek for most
          // signatures.
          if (SeekMatch(stream, buffer, signature.Offset, SeekOrigin.Begin, headerBytes))
          {
            // A negative offset from the end reads the final bytes; for example, a 2-entry trailer
            // seeks to Length − 2 and compares those 2 bytes.
            if (trailerBytes.Length == 0 || SeekMatch(stream, buffer, -trailerBytes.Length, SeekOrigin.End, trailerBytes))
            {
              format = signature.Format;
              break;
            }
          }
        }
      }

      return format;
    }

    #endregion

    #region Private Methods

    private static bool SeekMatch(Stream stream, byte[] buffer, int offset, SeekOrigin origin, int[] bytes)
    {
      bool result;

      // The absolute seek makes each comparison independent of the stream position the earlier
      // signatures left behind.
      stream.Seek(offset, origin);

      result = true;

      // A read shorter than the signature, such as a 2-byte file tested against an 8-entry header,
      // counts as no match.
      if (stream.Read(buffer, 0, bytes.Length) >= bytes.Length)
      {
        int index = 0;

        // The loop stops at the first mismatching byte because result then turns false.
        while (result && index < bytes.Length)
        {
          if (bytes[index] != -1)
          {
            result &= buffer[index] == bytes[index];
          }

          index++;
        }
      }
      else
      {
        result = false;
      }

      return result;
    }

    #endregion Private Methods
  }
}
