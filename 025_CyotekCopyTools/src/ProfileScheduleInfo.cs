/*
 * Adds three profile settings to a task-scheduler schedule: an online flag, the GUID of a profile
 * to run after, and a run-only-if-no-errors flag. Read and Write each handle the base schedule
 * first, then load or store these settings as XML attributes on the same node.
 */
using System;
using System.Xml;
using Cyotek.TaskScheduler;
using Cyotek.Xml;

namespace Cyotek.CopyTools
{
  public class ProfileScheduleInfo : ScheduleInfo
  {
    #region Fields

    private bool _online;

    private Guid _runAfter;

    private bool _runOnlyIfNoErrors;

    #endregion

    #region Public Properties

    public new ScheduleFrequency Frequency
    {
      get => base.Frequency;
      set => base.Frequency = value;
    }

    public bool Online
    {
      get => _online;
      set => this.UpdateAssignment(ref _online, value, nameof(Online));
    }

    public virtual Guid RunAfter
    {
      get => _runAfter;
      set => this.UpdateAssignment(ref _runAfter, value, nameof(RunAfter));
    }

    public virtual bool RunOnlyIfNoErrors
    {
      get => _runOnlyIfNoErrors;
      set => this.UpdateAssignment(ref _runOnlyIfNoErrors, value, nameof(RunOnlyIfNoErrors));
    }

    #endregion

    #region Protected members

    protected override void Read(string fileName, XmlNode reader)
    {
      XmlNode xmlNode = reader;
      base.Read(fileName, xmlNode);
      // Online starts as true before the attributes are scanned, so a node without that attribute
      // reads as online.
      _online = true;
      // Only attributes present on the node are read, so the other two fields keep their previous
      // values when their attributes are absent.
      for (var index = 0; index < reader.Attributes.Count; ++index)
      {
        switch (reader.Attributes[index].Name)
        {
          case XmlConstants.RunOnlyIfNoErrorsAttribute:
            _runOnlyIfNoErrors = xmlNode.AttributeAsBoolean(XmlConstants.RunOnlyIfNoErrorsAttribute);
            break;
          case XmlConstants.OnlineAttribute:
            _online = xmlNode.AttributeAsBoolean(XmlConstants.OnlineAttribute, true);
            break;
          case XmlConstants.RunAfterAttribute:
            _runAfter = xmlNode.AttributeAsGuid(XmlConstants.RunAfterAttribute);
            break;
        }
      }
    }

    protected override void Write(string fileName, XmlWriter writer)
    {
      XmlWriter xmlWriter = writer;
      base.Write(fileName, xmlWriter);
      XmlWriterExtensions.WriteAttributeString(writer, XmlConstants.RunOnlyIfNoErrorsAttribute, _runOnlyIfNoErrors);
      // An empty GUID means there is no run-after target, so the attribute is left out.
      if (_runAfter != Guid.Empty)
        XmlWriterExtensions.WriteAttributeString(writer, XmlConstants.RunAfterAttribute, _runAfter);
      // Online is written only for the WhenOnline frequency and only when it is false. A true
      // value is left out because Read restores it as the default.
      if (Frequency == ScheduleFrequency.WhenOnline)
      {
        if (_online)
          return;
        XmlWriterExtensions.WriteAttributeString(writer, XmlConstants.OnlineAttribute, _online);
      }
    }

    #endregion
  }
}
