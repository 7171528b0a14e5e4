/*
 * Turns one directory-listing line into an FtpParseInfo by trying the UNIX pattern first and the
 * DOS pattern only when that fails. A null line is matched as an empty string, and a line matching
 * neither comes back with Name null and every other field at its default. UNIX dates go through
 * ParseUnixDate, which supplies a missing year. DOS dates are parsed inline, and an unreadable one
 * leaves Modified at DateTime.MinValue.
 */
using System;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Cyotek.Net
{
  /// <summary>
  /// Reads one line of a LIST reply in the UNIX "ls -l" or the MS-DOS (IIS) layout.
  /// </summary>
  public static class LegacyParser
  {
    #region Fields

    /// <summary>
    /// Groups: date, time, "&lt;DIR&gt;" or a size, then the name; e.g. "01-15-20  10:30AM
    /// &lt;DIR&gt;  docs".
    /// </summary>
    private static readonly Regex _dosLine = new Regex(@"^(\d{2}-\d{2}-\d{2,4})\s+(\d{1,2}:\d{2}\s*[AP]M)\s+(<DIR>|\d+)\s+(.+)$", RegexOptions.IgnoreCase);

    /// <summary>
    /// Group 1 is the type letter, group 2 the size and group 3 the date. The name in group 4
    /// starts after one space, so any further spaces stay in it.
    /// </summary>
    private static readonly Regex _unixLine = new Regex(@"^([-dl])\S{9}\S*\s+\d+\s+(?:\S+\s+){1,2}(\d+)\s+(\w{3}\s+\d{1,2}\s+(?:\d{1,2}:\d{2}|\d{4}))\s(.+)$");

    #endregion

    #region Methods

    public static FtpParseInfo Parse(string line)
    {
      FtpParseInfo result;
      Match match;

      result = new FtpParseInfo();

      if ((match = _unixLine.Match(line ?? string.Empty)).Success)
      {
        string name;
        int arrow;

        name = match.Groups[4].Value.TrimStart();
        // A symlink such as "link -> target" keeps only "link".
        arrow = match.Groups[1].Value == "l" ? name.IndexOf(" -> ", StringComparison.Ordinal) : -1;

        result.Name = arrow != -1 ? name.Substring(0, arrow) : name;
        result.IsDirectory = match.Groups[1].Value == "d";
        result.Size = long.Parse(match.Groups[2].Value, CultureInfo.InvariantCulture);
        // Collapses "Jan  5" to "Jan 5" so that the single-space formats in ParseUnixDate match.
        result.Modified = ParseUnixDate(Regex.Replace(match.Groups[3].Value, @"\s+", " "));
      }
      else if ((match = _dosLine.Match(line ?? string.Empty)).Success)
      {
        DateTime modified;

        result.Name = match.Groups[4].Value;
        result.IsDirectory = string.Equals(match.Groups[3].Value, "<DIR>", StringComparison.OrdinalIgnoreCase);
        result.Size = result.IsDirectory ? 0 : long.Parse(match.Groups[3].Value, CultureInfo.InvariantCulture);

        // "10:30 AM" becomes "10:30AM" to fit "h:mmtt".
        DateTime.TryParseExact(match.Groups[1].Value + " " + match.Groups[2].Value.Replace(" ", string.Empty), new[] { "MM-dd-yy h:mmtt", "MM-dd-yyyy h:mmtt" }, CultureInfo.InvariantCulture, DateTimeStyles.None, out modified);
        result.Modified = modified;
      }

      return result;
    }

    /// <summary>
    /// "Jan 5 2020" carries its year; "Jan 5 10:30" is within the last year, so a date in the future
    /// belongs to the year before.
    /// </summary>
    private static DateTime ParseUnixDate(string value)
    {
      DateTime result;

      if (!DateTime.TryParseExact(value, "MMM d yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out result)
          && DateTime.TryParseExact(value, "MMM d H:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out result))
      {
        result = new DateTime(DateTime.Now.Year, result.Month, result.Day, result.Hour, result.Minute, 0);

        // E.g. on Jan 2, "Dec 30 10:00" first becomes Dec 30 of this year, which is later than
        // tomorrow, so it moves to last year. If both formats fail, result stays
        // DateTime.MinValue.
        if (result > DateTime.Now.AddDays(1))
        {
          result = result.AddYears(-1);
        }
      }

      return result;
    }

    #endregion
  }
}
