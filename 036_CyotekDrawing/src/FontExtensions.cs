using System;
using System.Drawing;
using System.Text;

namespace Cyotek.Drawing
{
  /// <summary>
  /// Additional extensions for the <see cref="Font"/> class.
  /// </summary>
  public static class FontExtensions
  {
    #region Static Methods

    /// <summary>
    /// Provide a friendlier description of the given font.
    /// </summary>
    /// <param name="font">The font to describe.</param>
    /// <returns>A <see cref="T:string" /> containing a user-friendly version of the name of this <see cref="T:Font" />.</returns>
    public static string ToFriendlyName(this Font font)
    {
      StringBuilder name;

      // The result must go back through GetStringAndRelease so the builder returns to the cache.
      // An early return or an exception before that point just leaves it unreturned.
      name = StringBuilderCache.Acquire(16);

      name.Append(font.Name);
      name.Append(", ");
      // Convert.ToInt32 rounds to the nearest whole number, with halves going to even, so 8.5pt
      // shows as 8 and 9.5pt as 10.
      name.Append(Convert.ToInt32(font.SizeInPoints));
      // Every style suffix starts with its own ", ", so a bold font reads like "Arial, 10pt, ,
      // bold".
      name.Append("pt, ");

      if ((font.Style & FontStyle.Bold) != 0)
      {
        name.Append(", bold");
      }

      if ((font.Style & FontStyle.Italic) != 0)
      {
        name.Append(", italic");
      }

      if ((font.Style & FontStyle.Strikeout) != 0)
      {
        name.Append(", strikethrough");
      }

      if ((font.Style & FontStyle.Underline) != 0)
      {
        name.Append(", underline");
      }

      return StringBuilderCache.GetStringAndRelease(name);
    }

    #endregion
  }
}
