/*
 * Supplies date, time, machine and user tokens written between braces, such as {YEAR}, and
 * substitutes them into strings. The table is filled lazily on first use by Count, enumeration or
 * Replace, and its values stay fixed until Reset is called again. Replace hands the table and the
 * brace delimiters to MailMerge. Enumeration yields each key wrapped in braces, paired with its
 * value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Cyotek.CopyTools
{
  public sealed class EnvironmentTokenService : ITokenReplacementService
  {
    #region Fields

    private readonly IDictionary<string, string> _variables;

    #endregion

    #region Constructors

    public EnvironmentTokenService()
    {
      // Ordinal ignore-case keys, so the names match whatever case they are written in.
      _variables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }

    #endregion

    #region Properties

    public int Count
    {
      get
      {
        // Fills the table on first access, so Count is never zero here.
        this.EnsureList();

        return _variables.Count;
      }
    }

    public char TokenEnd => '}';

    public char TokenStart => '{';

    #endregion

    #region Methods

    public IEnumerator<Token> GetEnumerator()
    {
      this.EnsureList();

      foreach (KeyValuePair<string, string> item in _variables)
      {
        // The key is wrapped in the delimiters, so YEAR is yielded as {YEAR}.
        yield return new Token($"{this.TokenStart}{item.Key}{this.TokenEnd}", item.Value);
      }
    }

    public string Replace(Profile profile, string value)
    {
      this.EnsureList();

      // The profile argument is not used by this service.
      return value.MailMerge(_variables, this.TokenStart, this.TokenEnd);
    }

    public void Reset()
    {
      DateTime dateTime;

      // The clock is read once, so every date and time token reflects the same instant.
      dateTime = SystemTime.Now;

      // Clearing first lets Reset run again without Add throwing on duplicate keys.
      _variables.Clear();

      _variables.Add("MACHINENAME", Environment.MachineName);
      // DAY is unpadded while SYSTEMDAY is zero-padded, so the 5th gives "5" and "05".
      _variables.Add("DAY", dateTime.Day.ToString(CultureInfo.InvariantCulture));
      _variables.Add("MINUTE", dateTime.ToString("mm"));
      _variables.Add("STARTDATE", dateTime.ToString("yyyy-MM-dd"));
      // The numeric day of the week, with Sunday as 0, so Wednesday gives "3".
      _variables.Add("DAYOFWEEK", ((int)dateTime.DayOfWeek).ToString(CultureInfo.InvariantCulture));
      _variables.Add("SYSTEMDAYOFYEAR", dateTime.DayOfYear.ToString(CultureInfo.InvariantCulture));
      _variables.Add("SYSTEMDAY", dateTime.Day.ToString("0#"));
      _variables.Add("SYSTEMHOUR", dateTime.Hour.ToString(CultureInfo.InvariantCulture));
      _variables.Add("SYSTEMMINUTE", dateTime.Minute.ToString(CultureInfo.InvariantCulture));
      _variables.Add("SYSTEMMONTH", dateTime.Month.ToString(CultureInfo.InvariantCulture));
      _variables.Add("STARTTIME", dateTime.ToString("HH:mm:ss"));
      _variables.Add("YEAR", dateTime.ToString("yyyy"));
      _variables.Add("MONTH", dateTime.Month.ToString("0#"));
      _variables.Add("SYSTEMSECONDS", dateTime.Second.ToString(CultureInfo.InvariantCulture));
      _variables.Add("HOUR", dateTime.ToString("HH"));
      _variables.Add("USERNAME", Environment.UserName);
      _variables.Add("SYSTEMYEAR", dateTime.Year.ToString(CultureInfo.InvariantCulture));
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    private void EnsureList()
    {
      // An empty table means Reset has not run yet.
      if (_variables.Count == 0)
        this.Reset();
    }

    #endregion
  }
}
