/*
 * Guesses the text encoding of a file, stream or byte array with the Ude charset detector. Each
 * path feeds the data to a new detector, maps the reported charset name to an Encoding, and falls
 * back when nothing is detected or the name is unknown to .NET. The file and byte paths reuse the
 * same logic, and only the file and stream paths accept a caller-supplied fallback.
 */
namespace Cyotek
{
  using System.IO;
  using System.Text;

  /// <summary>
  /// Provides utility/helper methods for text encodings.
  /// </summary>
  internal static class EncodingDetector
  {
    #region Static Methods

    /// <summary>
    /// An empty name or a file that does not exist returns the fallback without touching the disk.
    /// </summary>
    public static Encoding GetFileEncoding(string fileName, Encoding fallbackEncoding)
    {
      Encoding encoding;

      if (string.IsNullOrEmpty(fileName))
      {
        encoding = fallbackEncoding;
      }
      else if (File.Exists(fileName))
      {
        using (Stream stream = File.OpenRead(fileName))
        {
          encoding = DetectEncodingFromStream(stream, fallbackEncoding);
        }
      }
      else
      {
        encoding = fallbackEncoding;
      }

      return encoding;
    }

    public static Encoding DetectEncoding(Stream stream)
    {
      // A null fallback means the caller gets null when detection fails.
      return DetectEncodingFromStream(stream, null);
    }

    public static Encoding DetectEncodingFromStream(Stream stream, Encoding fallbackEncoding)
    {
      Ude.ICharsetDetector detector;
      Encoding             result;
      long                 currentPosition;

      // The stream must be seekable: its position is saved before feeding and restored afterwards,
      // so the caller can read the content again from the same point.
      currentPosition = stream.Position;
      detector        = new Ude.CharsetDetector();

      detector.Feed(stream);
      detector.DataEnd();

      if (!string.IsNullOrEmpty(detector.Charset))
      {
        try
        {
          // GetEncoding throws for charset names that .NET does not recognize, and that case falls
          // back too.
          result = Encoding.GetEncoding(detector.Charset);
        }
        catch
        {
          result = fallbackEncoding;
        }
      }
      else
      {
        result = fallbackEncoding;
      }

      stream.Position = currentPosition;

      return result;
    }

    public static Encoding DetectEncodingFromBytes(byte[] content)
    {
      Encoding encoding;

      // Null or empty content returns null without creating a detector.
      if (content != null && content.Length != 0)
      {
        Ude.ICharsetDetector contentDetector;

        contentDetector = new Ude.CharsetDetector();
        contentDetector.Feed(content, 0, content.Length);
        contentDetector.DataEnd();

        if (string.IsNullOrEmpty(contentDetector.Charset))
        {
          encoding = null;
        }
        else
        {
          try
          {
            encoding = Encoding.GetEncoding(contentDetector.Charset);
          }
          catch
          {
            encoding = null;
          }
        }
      }
      else
      {
        encoding = null;
      }

      return encoding;
    }

    #endregion
  }
}
