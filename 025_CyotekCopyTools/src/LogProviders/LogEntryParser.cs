/*
 * Splits one log line into timestamp, type and message, reading the tab-separated layout that log
 * lines are written in. Parse stores the result in the three properties and overwrites whatever an
 * earlier call left there.
 */
using System;

namespace Cyotek.CopyTools.LogProviders
{
  public class LogEntryParser
  {
    #region Instance Fields

    private string _text;

    private DateTime? _timestamp;

    private LogType _type;

    #endregion Instance Fields

    #region Properties

    public string Text
    {
      get { return _text; }
      set { _text = value; }
    }

    public DateTime? Timestamp
    {
      get { return _timestamp; }
      set { _timestamp = value; }
    }

    public LogType Type
    {
      get { return _type; }
      set { _type = value; }
    }

    #endregion Properties

    #region Methods

    public virtual void Parse(string text)
    {
      int i;
      int j;
      DateTime timestamp;
      bool trailingTab;

      i = text.IndexOf('\t');
      trailingTab = false;

      if (i != -1)
      {
        // Only a second tab marks a structured line. With one tab or none, the whole line falls
        // through to the plain Info case below.
        j = text.IndexOf('\t', i + 1);

        if (j != -1)
        {
          trailingTab = true;

          if (DateTime.TryParse(text.Substring(0, i), out timestamp))
          {
            this.Timestamp = timestamp;
          }
          else
          {
            this.Timestamp = null;
          }

          // The middle field is matched against LogType names without regard to case. Enum.Parse
          // throws if it names none.
          this.Type = (LogType)Enum.Parse(typeof(LogType), text.Substring(i + 1, j - i - 1), true);
          this.Text = text.Substring(j + 1);
        }
      }

      if (!trailingTab)
      {
        this.Timestamp = null;
        this.Type = LogType.Info;
        this.Text = text;
      }
    }

    #endregion Methods
  }
}
