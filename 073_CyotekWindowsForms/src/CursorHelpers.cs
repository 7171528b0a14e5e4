using System.IO;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Helper methods for loading cursors
  /// </summary>
  /// <seealso cref="System.Windows.Forms.Cursor" />
  public static class CursorHelpers
  {
    #region Public Methods

    /// <summary>
    /// Creates a cursor using the specified raw data
    /// </summary>
    /// <param name="data">The cursor data.</param>
    public static Cursor CreateCursor(byte[] data)
    {
      // The stream is disposed only after the Cursor constructor has read the data.
      using (MemoryStream stream = new MemoryStream(data))
      {
        return new Cursor(stream);
      }
    }

    #endregion Public Methods
  }
}
