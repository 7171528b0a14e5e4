#region Using Directives

using System;

#endregion

namespace Cyotek
{
  public static class Conversion
  {
    #region Public Static Methods

    /// <summary>
    /// Converts the specified string representation of a date to a date
    /// </summary>
    /// <param name="text">A string containing a date.</param>
    /// <returns>A nullable <see cref="DateTime" /> value.
    /// If successful, the value contains the date represented by <paramref name="text" />; otherwise, it contains no value.
    /// </returns>
    public static DateTime? ToUtcDate(string text)
    {
      return ToUtcDate(text, null);
    }

    /// <summary>
    /// A string of digits is read as DateTime.ToBinary output before any date parse, so numeric
    /// text never reaches DateTime.TryParse. A binary value keeps its encoded Kind and is not
    /// converted. Null text fails both parses and gives defaultValue.
    /// </summary>
    public static DateTime? ToUtcDate(string text, DateTime? defaultValue)
    {
      long ticks;
      DateTime temp;
      DateTime? returnValue;

      // try a binary date value
      if (long.TryParse(text, out ticks))
      {
        returnValue = DateTime.FromBinary(ticks);
      }
      // try standard format
      else if (DateTime.TryParse(text, out temp))
      {
        // TryParse follows the current culture, and ToUniversalTime treats an Unspecified result
        // as local time.
        returnValue = temp.ToUniversalTime();
      }
      else
      {
        // if all else, fails use the provided default
        returnValue = defaultValue;
      }

      return returnValue;
    }

    #endregion
  }
}
