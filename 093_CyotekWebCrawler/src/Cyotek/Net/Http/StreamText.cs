/*
 * Pulls the text of an HTML document's head section out of a seekable stream without moving the
 * caller's read position. It rewinds to the start and reads line by line through a three-state
 * scan (Start, InSection, Finished). It restores the saved position before returning. The reader
 * is not disposed, so the stream stays open.
 */
using System.IO;
using System.Text;

namespace Cyotek.Net.Http
{
  internal static class StreamText
  {
    #region Enums

    private enum ScanState
    {
      Start,

      InSection,

      Finished
    }

    #endregion

    public static string ReadFilteredText(Encoding encoding, Stream stream)
    {
      StringBuilder result;
      StreamReader reader;
      long pos;
      string line;
      ScanState state;

      result = new StringBuilder();
      pos = stream.Position;
      stream.Position = 0;

      reader = new StreamReader(stream, encoding);
      state = ScanState.Start;

      while ((line = reader.ReadLine()) != null && state != ScanState.Finished)
      {
        int index;

        if (state == ScanState.Start)
        {
          // The whole line is kept once "<head" appears, including any text before the tag; any
          // tag name that begins with head matches.
          index = line.IndexOf("<head", System.StringComparison.OrdinalIgnoreCase);
          if (index != -1)
          {
            state = ScanState.InSection;
          }
        }

        // Not an else, so a line holding both "<head" and "</head>" yields one line cut at the
        // closing tag.
        if (state == ScanState.InSection)
        {
          index = line.IndexOf("</head>", System.StringComparison.OrdinalIgnoreCase);
          if (index != -1)
          {
            result.Append(line, 0, index).AppendLine();
            state = ScanState.Finished;
          }
          else
          {
            result.AppendLine(line);
          }
        }
      }

      stream.Position = pos;

      return result.ToString();
    }
  }
}
