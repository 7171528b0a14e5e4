/*
 * Turns a data URI into its MIME type and raw bytes, or returns null when the string has no comma.
 * The text before the first comma is the header and the text after it is the payload. A bare
 * "data:base64" header gives base64 bytes with no MIME type. A header ending ";base64" is base64
 * with a type taken from the rest of the header. Any other payload is encoded with the charset
 * taken from the header.
 */
using System;

namespace Cyotek.Web.Crawler
{
  // Spec: http://tools.ietf.org/html/rfc2397
  public static class DataUriDecoder
  {
    #region Methods

    public static DataUriResult Parse(string data)
    {
      string header;
      string value;
      byte[] result;
      string mimeType;
      bool base64;
      int indexOfComma;

      indexOfComma = data.IndexOf(',');

      if (indexOfComma != -1)
      {
        header = data.Substring(0, indexOfComma);
        value = data.Substring(indexOfComma + 1);

        if (header.Equals("data:base64", StringComparison.OrdinalIgnoreCase))
        {
          base64 = true;
          mimeType = null;
        }
        else if (header.EndsWith(";base64", StringComparison.OrdinalIgnoreCase))
        {
          // The 7 characters removed are ";base64", so "data:image/png;base64" is reduced to
          // "data:image/png" before the type is looked up.
          mimeType = MimeHelpers.GetMimeType(header.Substring(0, header.Length - 7));
          base64 = true;
        }
        else
        {
          mimeType = MimeHelpers.GetMimeType(header);
          base64 = false;
        }

        if (base64)
        {
          // Percent-escaped payloads are unescaped first; Convert.FromBase64String throws
          // FormatException on input that is still invalid.
          if (value.IndexOf('%') != -1)
          {
            value = Uri.UnescapeDataString(value);
          }

          result = Convert.FromBase64String(value);
        }
        else
        {
          result = Net.Http.HttpClient.GetEncodingFromContentType(header).GetBytes(value);
        }
      }
      else
      {
        result = null;
        mimeType = null;
      }

      return result != null ? new DataUriResult(mimeType, result) : null;
    }

    #endregion
  }
}
