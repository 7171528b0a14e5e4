/*
 * Rereads a seekable stream from its start with the given encoding. It returns the lines from the
 * first one containing "<meta " (any case) up to the first "/>" and then restores the stream's
 * position.
 */
using System;
using System.IO;
using System.Text;

namespace Cyotek.Net.Http
{
  internal static class StreamTextReader
  {
    #region Static Methods

    public static string ReadTextSection(Encoding priorEncoding, Stream responseStream)
    {
      string result;
      StreamReader sr;
      long currentPosition;
      result = null;

      StringBuilder sb;

      sb = new StringBuilder();

      sr = new StreamReader(responseStream, priorEncoding);
      currentPosition = responseStream.Position;
      // The read always starts at byte 0, whatever the caller's position; the saved position is
      // put back once reading stops.
      responseStream.Position = 0L;

      const string metaTag = "<meta ";
      const string contentEnd = "/>";

      ReadState state;
      string line;

      state = ReadState.Initial;

      do
      {
        line = sr.ReadLine();

        if (line != null)
        {
          int charSet;

          if (state == ReadState.Initial)
          {
            charSet = line.IndexOf(metaTag, StringComparison.OrdinalIgnoreCase);

            if (charSet != -1)
            {
              state = ReadState.Found;
            }
          }

          if (state == ReadState.Found)
          {
            charSet = line.IndexOf(contentEnd, StringComparison.OrdinalIgnoreCase);

            if (charSet != -1)
            {
              // Text after "/>" on the closing line is dropped, but the part of that line before
              // it is kept, including anything ahead of "<meta " when both are on one line.
              sb.Append(line, 0, charSet).AppendLine();
              state = ReadState.Done;
            }
            else
            {
              sb.AppendLine(line);
            }
          }
        }
        else
        {
          // End of stream ends the loop. With no "<meta " line the result is empty, and with no
          // "/>" it runs to the last line.
          break;
        }
      } while (state != ReadState.Done);

      responseStream.Position = currentPosition;

      result = sb.ToString();

      return result;
    }

    #endregion

    #region Nested Types

    private enum ReadState
    {
      Initial = 0,

      Found = 1,

      Done = 2
    }

    #endregion
  }
}
