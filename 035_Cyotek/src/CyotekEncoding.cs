/*
 * Provides one shared UTF-8 encoding that writes no byte order mark.
 */
using System.Text;

namespace Cyotek
{
  /// <summary>
  /// Shared encodings.
  /// </summary>
  internal static class CyotekEncoding
  {
    #region Static Fields

    public static readonly Encoding UTF8WithoutBom = new UTF8Encoding(false);

    #endregion
  }
}
