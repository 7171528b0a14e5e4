/*
 * Holds an inclusive span of calendar days and lists the days in it at a fixed step. The
 * two-argument constructor and both property setters keep only the date part. The instance
 * GetDates overloads pass Start and End to the static GetDatesInRange, which walks from the start
 * date to the end date, adding dayInterval days each time.
 */
using System;
using System.Collections.Generic;

namespace Cyotek
{
  public struct DateRange
  {
    #region Instance Fields

    private DateTime _end;

    private DateTime _start;

    #endregion

    #region Constructors

    public DateRange(DateRange range)
    {
      _start = range.Start;
      _end = range.End;
    }

    public DateRange(DateTime range)
    {
      _start = range;
      _end = range;
    }

    /// <summary>
    /// Initializes a new instance of the DateRange structure.
    /// </summary>
    /// <param name="start">The start.</param>
    /// <param name="end">The end.</param>
    /// <remarks>Only the date part of each date is extracted and used. The time part is discarded.</remarks>
    public DateRange(DateTime start, DateTime end)
    {
      _start = start.Date;
      _end = end.Date;
    }

    #endregion

    #region Static Methods

    public static DateTime[] GetDatesInRange(DateTime start, DateTime end)
    {
      return GetDatesInRange(start, end, 1);
    }

    public static DateTime[] GetDatesInRange(DateTime start, DateTime end, int dayInterval)
    {
      List<DateTime> dates;

      dates = new List<DateTime>();

      // Both bounds are inclusive and compared by date only. For example, a start on day 1 at
      // 10:00 and an end on day 3, with interval 1, yield days 1, 2 and 3 at midnight. With
      // interval 2 they yield days 1 and 3.
      for (DateTime date = start.Date; date.Date <= end.Date; date = date.AddDays(dayInterval))
      {
        if (date.Date >= start.Date && date.Date <= end.Date)
          dates.Add(date);
      }

      return dates.ToArray();
    }

    #endregion

    #region Properties

    public DateTime End
    {
      get { return _end; }
      set { _end = value.Date; }
    }

    public DateTime Start
    {
      get { return _start; }
      set { _start = value.Date; }
    }

    #endregion

    #region Instance Methods

    public DateTime[] GetDates()
    {
      return this.GetDates(1);
    }

    public DateTime[] GetDates(int dayInterval)
    {
      return GetDatesInRange(this, dayInterval);
    }
    #endregion

    private static DateTime[] GetDatesInRange(DateRange range, int dayInterval)
    {
      return GetDatesInRange(range.Start, range.End, dayInterval);
    }
  }
}
