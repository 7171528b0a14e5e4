using System;
using System.Xml;
using Cyotek.CopyTools;
using Cyotek.Xml;

namespace Cyotek.TaskScheduler
{
  /// <summary>
  /// When a task runs: a frequency with an interval (counted in the frequency's unit), the start-up
  /// and shut-down flags, and a switch that keeps the task manual whatever the frequency says.
  /// </summary>
  public class ScheduleInfo : PropertyNotificationObject, IXmlPersistance
  {
    #region Fields

    private bool _forceManual;

    private ScheduleFrequency _frequency;

    private int _interval = 1;

    private bool _runAtShutDown;

    private bool _runAtStartup;

    #endregion

    #region Properties

    public bool ForceManual
    {
      get => _forceManual;
      set => this.UpdateAssignment(ref _forceManual, value, nameof(ForceManual));
    }

    public ScheduleFrequency Frequency
    {
      get => _frequency;
      set => this.UpdateAssignment(ref _frequency, value, nameof(Frequency));
    }

    public int Interval
    {
      get => _interval;
      set => this.UpdateAssignment(ref _interval, Math.Max(1, value), nameof(Interval));
    }

    public bool RunAtShutDown
    {
      get => _runAtShutDown;
      set => this.UpdateAssignment(ref _runAtShutDown, value, nameof(RunAtShutDown));
    }

    public bool RunAtStartup
    {
      get => _runAtStartup;
      set => this.UpdateAssignment(ref _runAtStartup, value, nameof(RunAtStartup));
    }

    #endregion

    #region Methods

    /// <summary>
    /// The next run of a timed frequency: one interval after the last run, or now for a task that
    /// never ran (a task run once: only then). Event-driven and manual frequencies have no next time.
    /// </summary>
    public DateTime? GetNextTime(DateTime? lastRun)
    {
      DateTime? result;

      switch (_frequency)
      {
        case ScheduleFrequency.EveryFewMinutes:
          result = lastRun?.AddMinutes(_interval);
          break;
        case ScheduleFrequency.EveryFewHours:
          result = lastRun?.AddHours(_interval);
          break;
        case ScheduleFrequency.Daily:
          result = lastRun?.AddDays(1);
          break;
        case ScheduleFrequency.EveryFewDays:
          result = lastRun?.AddDays(_interval);
          break;
        case ScheduleFrequency.Once:
          return lastRun.HasValue ? (DateTime?)null : DateTime.Now;
        default:
          return null;
      }

      return result ?? DateTime.Now;
    }

    protected virtual void Read(string fileName, XmlNode reader)
    {
      _frequency = reader.AttributeAsEnum(XmlConstants.FrequencyAttribute, ScheduleFrequency.Manual);
      _interval = Math.Max(1, reader.AttributeAsInteger(XmlConstants.IntervalAttribute, 1));
      _forceManual = reader.AttributeAsBoolean(XmlConstants.ForceManualAttribute);
      _runAtStartup = reader.AttributeAsBoolean(XmlConstants.RunAtStartupAttribute);
      _runAtShutDown = reader.AttributeAsBoolean(XmlConstants.RunAtShutDownAttribute);
    }

    protected virtual void Write(string fileName, XmlWriter writer)
    {
      writer.WriteAttributeString(XmlConstants.FrequencyAttribute, _frequency.ToString());
      writer.WriteAttributeString(XmlConstants.IntervalAttribute, _interval);
      writer.WriteAttributeString(XmlConstants.ForceManualAttribute, _forceManual);
      writer.WriteAttributeString(XmlConstants.RunAtStartupAttribute, _runAtStartup);
      writer.WriteAttributeString(XmlConstants.RunAtShutDownAttribute, _runAtShutDown);
    }

    #endregion

    #region IXmlPersistance Interface

    void IXmlPersistance.Read(string fileName, XmlNode reader)
    {
      this.Read(fileName, reader);
    }

    void IXmlPersistance.Write(string fileName, XmlWriter writer)
    {
      this.Write(fileName, writer);
    }

    #endregion
  }
}
