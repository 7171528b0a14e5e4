using System;

namespace Cyotek
{
  /// <summary>
  /// Provides extension methods for operations on <see cref="long"/> values.
  /// </summary>
  public static class LongExtensions
  {
    #region Public Methods

    /// <summary>
    /// Returns the specified value formatted as a file size string
    /// </summary>
    /// <param name="fileSize">The file size value.</param>
    /// <returns>The value formatted as an Excel-esque file size.</returns>
    [Obsolete("Consider using FileSize.")]
    public static string ToFileSizeString(this long fileSize)
    {
      return fileSize.ToFileSizeString(ByteUnit.Auto);
    }

    /// <summary>
    /// Returns the specified value formatted as a file size string
    /// </summary>
    /// <param name="fileSize">The file size value.</param>
    /// <param name="format">The file size format.</param>
    /// <returns>The value formatted as an Excel-esque file size.</returns>
    [Obsolete("Consider using FileSize.")]
    public static string ToFileSizeString(this long fileSize,
                                          ByteFormat format)
    {
      // A negative long wraps to a huge ulong, so -1 is formatted as 18446744073709551615 bytes.
      return ((ulong)fileSize).ToFileSizeString(format);
    }

    /// <summary>
    /// Returns the specified value formatted as a file size string
    /// </summary>
    /// <param name="fileSize">The file size value.</param>
    /// <param name="unit">The unit to format the size in.</param>
    /// <returns>The value formatted as an Excel-esque file size.</returns>
    [Obsolete("Consider using FileSize.")]
    public static string ToFileSizeString(this long fileSize,
                                          ByteUnit unit)
    {
      return ((ulong)fileSize).ToFileSizeString(ByteFormat.Binary, unit);
    }
    /// <summary>
    /// Returns the specified value formatted as a file size string
    /// </summary>
    /// <param name="fileSize">The file size value.</param>
    /// <param name="format">The file size format.</param>
    /// <param name="unit">The unit to format the size in.</param>
    /// <returns>The value formatted as an Excel-esque file size.</returns>
    [Obsolete("Consider using FileSize.")]
    public static string ToFileSizeString(this long fileSize,
                                          ByteFormat format,
                                          ByteUnit unit)
    {
      return ((ulong)fileSize).ToFileSizeString(format, unit);
    }

    /// <summary>
    /// Returns the specified value formatted as a file size string
    /// </summary>
    /// <param name="fileSize">The file size value.</param>
    /// <returns>The value formatted as an Excel-esque file size.</returns>
    [Obsolete("Consider using FileSize.")]
    [CLSCompliant(false)]
    public static string ToFileSizeString(this ulong fileSize)
    {
      return fileSize.ToFileSizeString(ByteFormat.Binary, ByteUnit.Auto);
    }

    /// <summary>
    /// Returns the specified value formatted as a file size string
    /// </summary>
    /// <param name="fileSize">The file size value.</param>
    /// <param name="format">The file size format.</param>
    /// <returns>The value formatted as an Excel-esque file size.</returns>
    [Obsolete("Consider using FileSize.")]
    [CLSCompliant(false)]
    public static string ToFileSizeString(this ulong fileSize,
                                          ByteFormat format)
    {
      return fileSize.ToFileSizeString(format, ByteUnit.Auto);
    }

    /// <summary>
    /// Returns the specified value formatted as a file size string
    /// </summary>
    /// <param name="fileSize">The file size value.</param>
    /// <param name="unit">The unit to format the size in.</param>
    /// <returns>The value formatted as an Excel-esque file size.</returns>
    [Obsolete("Consider using FileSize.")]
    [CLSCompliant(false)]
    public static string ToFileSizeString(this ulong fileSize,
                                          ByteUnit unit)
    {
      return fileSize.ToFileSizeString(ByteFormat.Binary, unit);
    }

    /// <summary>
    /// Returns the specified value formatted as a file size string
    /// </summary>
    /// <param name="fileSize">The file size value.</param>
    /// <param name="format">The file size format.</param>
    /// <param name="unit">The unit to format the size in.</param>
    /// <returns>The value formatted as an Excel-esque file size.</returns>
    [Obsolete("Consider using FileSize.")]
    [CLSCompliant(false)]
    public static string ToFileSizeString(this ulong fileSize,
                                          ByteFormat format,
                                          ByteUnit unit)
    {
      string result;

      // Only Binary and Decimal are handled; any other ByteFormat throws.
      if (format == ByteFormat.Binary)
      {
        result = FileSize.FormatBinary(fileSize, unit);
      }
      else if (format == ByteFormat.Decimal)
      {
        result = FileSize.FormatDecimal(fileSize, unit);
      }
      else
      {
        throw new ArgumentOutOfRangeException(nameof(format));
      }

      return result;
    }

    #endregion Public Methods
  }
}
