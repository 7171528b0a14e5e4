/*
 * Trims characters off the end of a StringBuilder in place and returns the same builder, so calls
 * can be chained.
 */
using System.Text;

namespace Cyotek
{
  /// <summary>
  /// Trimming helpers for <see cref="StringBuilder"/>.
  /// </summary>
  public static class StringBuilderExtensions
  {
    #region Static Methods

    public static StringBuilder RemoveTrailingLinebreaks(this StringBuilder builder)
    {
      return builder.TrimEnd(Characters.LineBreaks);
    }

    public static StringBuilder TrimEnd(this StringBuilder builder, char[] characters)
    {
      int length;

      length = builder.Length;
      // Counts back over matching characters, then cuts once by setting Length; with the
      // characters '\r' and '\n', "ab\r\n" becomes "ab".
      while (length > 0 && System.Array.IndexOf(characters, builder[length - 1]) != -1)
      {
        length--;
      }

      builder.Length = length;

      return builder;
    }

    #endregion
  }
}
