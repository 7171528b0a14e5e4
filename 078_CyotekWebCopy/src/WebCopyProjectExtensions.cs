/*
 * Adds Write methods so a WebCopyProject can be saved to a file path or a stream, each call using
 * a new WebCopyProjectWriter.
 */
using System.IO;

namespace Cyotek.WebCopy
{
  public static class WebCopyProjectExtensions
  {
    #region Methods

    public static void Write(this WebCopyProject project, string fileName)
    {
      WebCopyProjectWriter writer;

      writer = new WebCopyProjectWriter();
      writer.Write(project, fileName);
    }

    public static void Write(this WebCopyProject project, Stream stream)
    {
      WebCopyProjectWriter writer;

      writer = new WebCopyProjectWriter();
      writer.Write(project, stream);
    }

    #endregion
  }
}
