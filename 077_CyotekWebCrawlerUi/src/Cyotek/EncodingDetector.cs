/*
 * Guesses a text encoding by feeding a file, stream or byte array into the Ude charset detector
 * and mapping the charset name it reports to a .NET Encoding. The file and stream methods return a
 * caller-supplied fallback when there is no path, no file, no detected charset or a name
 * GetEncoding rejects; the byte-array method returns null in those cases, including null or empty
 * input.
 */
using System.IO;
using System.Text;

namespace Cyotek
{
  internal static class EncodingDetector
  {
    #region Public Methods

    public static Encoding DetectFileEncoding(string path, Encoding fallback)
    {
      Encoding encoding;

      if (string.IsNullOrEmpty(path))
      {
        encoding = fallback;
      }
      else
      {
        if (File.Exists(path))
        {
          // The using block closes the file once detection finishes, even if it throws.
          using (Stream stream = File.OpenRead(path))
          {
            encoding = DetectStreamEncodingWithFallback(stream, fallback);
          }
        }
        else
        {
          encoding = fallback;
        }
      }

      return encoding;
    }

    public static Encoding DetectStreamEncoding(Stream stream)
    {
      // With a null fallback, an undetected or unknown charset yields null.
      return DetectStreamEncodingWithFallback(stream, null);
    }

    public static Encoding DetectStreamEncodingWithFallback(Stream stream, Encoding fallback)
    {
      long position;
      Ude.ICharsetDetector cdet;
      Encoding encoding;

      position = stream.Position;
      cdet = new Ude.CharsetDetector();

      stream.Position = position;

      cdet.Feed(stream);
      cdet.DataEnd();

      if (string.IsNullOrEmpty(cdet.Charset))
      {
        encoding = fallback;
      }
      else
      {
        try
        {
          // Encoding.GetEncoding throws for names it does not recognise, and the catch turns that
          // into the fallback.
          encoding = Encoding.GetEncoding(cdet.Charset);
        }
        catch
        {
          encoding = fallback;
        }
      }

      return encoding;
    }

    public static Encoding DetectBytesEncoding(byte[] data)
    {
      Encoding encoding;

      if (data == null)
      {
        encoding = null;
      }
      else
      {
        int length;

        length = data.Length;

        if (length == 0)
        {
          encoding = null;
        }
        else
        {
          Ude.ICharsetDetector cdet;

          cdet = new Ude.CharsetDetector();

          cdet.Feed(data, 0, data.Length);
          cdet.DataEnd();

          if (string.IsNullOrEmpty(cdet.Charset))
          {
            encoding = null;
          }
          else
          {
            try
            {
              encoding = Encoding.GetEncoding(cdet.Charset);
            }
            catch
            {
              encoding = null;
            }
          }
        }
      }

      return encoding;
    }

    #endregion Public Methods
  }
}
