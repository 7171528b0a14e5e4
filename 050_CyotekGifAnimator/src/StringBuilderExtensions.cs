using System.Text;

namespace Cyotek.GifAnimator
{
  internal static class StringBuilderExtensions
  {
    #region Static Methods

    /// <summary>
    /// Appends the formatted text, preceded by the separator when the builder already holds text.
    /// </summary>
    public static StringBuilder AppendFormatWithSeparator(this StringBuilder builder, string separator, string format, params object[] args)
    {
      if (builder.Length != 0)
      {
        builder.Append(separator);
      }

      return builder.AppendFormat(format, args);
    }

    #endregion
  }
}
