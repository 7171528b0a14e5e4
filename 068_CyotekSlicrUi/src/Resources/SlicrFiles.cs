/*
 * Reads each cursor afresh from the assembly's manifest resources on every property access,
 * copying the stream into a new byte array each time.
 */
using System.IO;

namespace Cyotek.Slicr.Resources
{
  /// <summary>
  /// Files embedded in the assembly: the segment editor's drawing cursors.
  /// </summary>
  internal static class SlicrFiles
  {
    #region Static Properties

    public static byte[] DrawBoxCursor => GetFile("DrawBoxCursor.cur");

    public static byte[] DrawLineCursor => GetFile("DrawLineCursor.cur");

    #endregion

    #region Static Methods

    private static byte[] GetFile(string name)
    {
      // The resource name is this namespace prefix plus the file name; a name that is not embedded
      // gives a null stream, and CopyTo then throws.
      using (Stream stream = typeof(SlicrFiles).Assembly.GetManifestResourceStream("Cyotek.Slicr.Resources." + name))
      {
        using (MemoryStream buffer = new MemoryStream())
        {
          stream.CopyTo(buffer);

          return buffer.ToArray();
        }
      }
    }

    #endregion
  }
}
