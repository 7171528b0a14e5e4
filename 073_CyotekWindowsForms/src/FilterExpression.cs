/*
 * Decides whether one piece of text passes a FilterData. IsMatch picks ordinal or ordinal
 * case-insensitive comparison from IgnoreCase. It handles the contains, begins-with, ends-with and
 * empty tests directly. The six ordered tests go through CompareTo, which compares by column data
 * type and returns a sign that IsMatch turns into a boolean. FilterType.None accepts any text, and
 * an unknown filter type throws.
 */
using System;

namespace Cyotek.Windows.Forms
{
  public static class FilterExpression
  {
    #region Public Methods

    public static bool IsMatch(string sourceText, FilterData filter)
    {
      bool result;
      string filterText;
      StringComparison mode;
      FilterType filterType;

      filterType = filter.FilterType;
      filterText = filter.Filter;
      // IgnoreCase only chooses between the two ordinal modes. No culture-aware string comparison
      // is used for the text tests.
      if (filter.IgnoreCase)
        mode = StringComparison.OrdinalIgnoreCase;
      else
        mode = StringComparison.Ordinal;
      result = false;

      switch (filterType)
      {
        // None passes every value without looking at the filter text.
        case FilterType.None:
          result = true;
          break;
        case FilterType.Contains:
          result = sourceText.Contains(filterText, mode);
          break;
        case FilterType.DoesNotContain:
          result = !sourceText.Contains(filterText, mode);
          break;
        // Empty and NotEmpty ignore the filter text, and a null source counts as empty.
        case FilterType.Empty:
          result = string.IsNullOrEmpty(sourceText);
          break;
        case FilterType.NotEmpty:
          result = !string.IsNullOrEmpty(sourceText);
          break;
        case FilterType.Equals:
        case FilterType.NotEqual:
        case FilterType.Greater:
        case FilterType.GreaterEqual:
        case FilterType.Less:
        case FilterType.LessEqual:
          {
            // All six ordered tests share this one comparison, and only the sign of i matters. For
            // example, on a Number column the source "10" and the filter "9" give i > 0, so
            // Greater passes while Less fails.
            int i = CompareTo(sourceText, filterText, filter.DataType, true, mode);

            switch (filterType)
            {
              case FilterType.Equals:
                result = i == 0;
                break;
              case FilterType.NotEqual:
                result = i != 0;
                break;
              case FilterType.Greater:
                result = i  > 0;
                break;
              case FilterType.GreaterEqual:
                result = i  >= 0;
                break;
              case FilterType.Less:
                result = i  < 0;
                break;
              case FilterType.LessEqual:
                result = i  <= 0;
                break;
            }  // switch
          }
          break;
        case FilterType.BeginsWith:
          result = sourceText.StartsWith(filterText, mode);
          break;
        case FilterType.EndsWith:
          result = sourceText.EndsWith(filterText, mode);
          break;
        default:
          throw new ArgumentOutOfRangeException("filter", filter, "Unknown filter type");
      }  // switch

      return result;
    }  // method IsMatch

    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// Returns a negative, zero or positive result in the style of string.Compare. IsMatch always
    /// passes true for useDataType, which only affects the String prefix rule.
    /// </summary>
    private static int CompareTo(string a, string b, ColumnDataType dataType, bool useDataType, StringComparison comparer)
    {
      double aDoubleValue;
      double bDoubleValue;
      DateTime aDateValue;
      DateTime bDateValue;

      switch (dataType)
      {
        case ColumnDataType.String:
          // A source longer than the filter is cut to the filter's length first. So "Apple"
          // against "App" compares equal, and Equals acts as a prefix test. A shorter source is
          // compared whole, so "Ap" is less than "App".
          if (useDataType && a.Length > b.Length)
          {
            return string.Compare(a.Substring(0, b.Length), b, comparer);
          }  // if

          return string.Compare(a, b, comparer);

        case ColumnDataType.Number:
          // Text that does not parse becomes double.MaxValue. It then compares above ordinary
          // parsed numbers, and two unparsable values compare equal.
          if (!double.TryParse(a, out aDoubleValue))
          {
            aDoubleValue = double.MaxValue;
          }  // if

          if (!double.TryParse(b, out bDoubleValue))
          {
            bDoubleValue = double.MaxValue;
          }  // if

          return aDoubleValue.CompareTo(bDoubleValue);

        case ColumnDataType.Date:
          // Dates use the same rule: unparsable text becomes DateTime.MaxValue, so it sorts after
          // real dates and equal to other unparsable values.
          if (!DateTime.TryParse(a, out aDateValue))
          {
            aDateValue = DateTime.MaxValue;
          }  // if

          if (!DateTime.TryParse(b, out bDateValue))
          {
            bDateValue = DateTime.MaxValue;
          }  // if

          return DateTime.Compare(aDateValue, bDateValue);
      }  // switch

      // Any other data type compares as equal. Equals, GreaterEqual and LessEqual then pass, and
      // NotEqual, Greater and Less fail.
      return 0;
    }  // method CompareTo

    #endregion Private Methods
  }  // class FilterExpression
}
