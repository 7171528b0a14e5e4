/*
 * Holds the settings of one copy job and saves and loads them as a Profile XML element. The
 * settings cover source and destination end points, copy mode and flags, filters, age limits,
 * retry and error handling, the schedule, and programs to run before and after the copy. Most
 * setters go through UpdateAssignment from the base class, while Read assigns backing fields
 * directly inside an _isDeserializing window. Change events from the add-in settings are re-raised
 * as this object's own, and schedule changes recompute NextRun from LastRun. Clone depends on
 * Write and Read mirroring each other, because it writes to memory and reads the result into a
 * fresh instance.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Xml;
using Cyotek.Collections;
using Cyotek.Xml;

namespace Cyotek.CopyTools
{
  /// <summary>
  /// Represents a copy profile.
  /// </summary>
  /// <seealso cref="Cyotek.CopyTools.PropertyNotificationObject" />
  public sealed class Profile : PropertyNotificationObject
  {
    #region Constants

    /// <summary>
    /// The default retry interval.
    /// </summary>
    public static readonly TimeSpan DefaultRetryInterval = new TimeSpan(0, 0, 30);

    /// <summary>
    /// Built with nameof, so the text stays "CopyMode" and follows the CopyMode property if it is
    /// renamed.
    /// </summary>
    public const string CopyModePropertyName = nameof(CopyMode);

    #endregion

    #region Fields

    /// <summary>
    /// The constructor and the AddinSettings setter both attach AddinSettings_PropertyChanged, so
    /// edits inside these settings reach this profile's listeners.
    /// </summary>
    private AddinSettings _addinSettings;

    private AppendSourcePathMode _appendSourcePath;

    private ProfileGroup _category;

    private bool _completedWithErrors;

    private CopyFlags _copyFlags;

    private CopyMode _copyMode;

    private string _description;

    private EndPointConfiguration _destination;

    private ErrorAction _errorAction;

    private FilterCollection _exclusionFilters;

    private Guid _id;

    private bool _includeSubFolders;

    private FilterCollection _inclusionFilters;

    /// <summary>
    /// True only while Read runs; the try/finally clears it even if loading throws.
    /// ScheduleInfo_PropertyChanged checks it and skips recomputing NextRun.
    /// </summary>
    private bool _isDeserializing;

    /// <summary>
    /// Saved as the lastRun attribute of the Status element, and used as the starting point when
    /// the schedule computes the next run.
    /// </summary>
    private DateTime? _lastRun;

    private SlidingDate _maximumAge;

    private SlidingDate _minimumAge;

    private string _name;

    private DateTime? _nextRun;

    private RetryAction _retryAction;

    /// <summary>
    /// Backing field for RetryDelay; the XML attribute is named retryInterval.
    /// </summary>
    private TimeSpan _retryInterval;

    private ProgramInfo _runAfter;

    private ProgramInfo _runBefore;

    private ProfileScheduleInfo _scheduleInfo;

    private EndPointConfiguration _source;

    private ProfileStatus _status;

    private string _volumeLabel;

    /// <summary>
    /// Neither Errors nor LastResult is written by Write, so both are null after Read and on a
    /// clone.
    /// </summary>
    private FileOperationResultCollection _errors;

    private bool _useGlobalExclusionFilters;

    private bool _useGlobalInclusionFilters;

    private ProfileRunResult _result;

    private string _excludedProcessNames;

    #endregion

    #region Constructors

    /// <summary>
    /// Gives the profile a new Id and its defaults. For the copy flags, these defaults differ from
    /// what Read uses when attributes are missing.
    /// </summary>
    public Profile()
    {
      this.Id = Guid.NewGuid();
      _retryAction = RetryAction.Retry;
      _retryInterval = Profile.DefaultRetryInterval;
      _runBefore = new ProgramInfo();
      _status = ProfileStatus.NotStarted;
      _copyMode = CopyMode.Copy;
      // A loaded profile with no copyFlags attribute gets CopyFlags.None instead of this
      // combination, because Read uses None as its fallback.
      _copyFlags = CopyFlags.CopyEmptyFolders | CopyFlags.UseMultipleThreadsForScanning | CopyFlags.ExcludeReparsePoints;
      _errorAction = ErrorAction.Continue;
      _inclusionFilters = new FilterCollection();
      _exclusionFilters = new FilterCollection();
      _runAfter = new ProgramInfo();
      _scheduleInfo = new ProfileScheduleInfo();
      _addinSettings = new AddinSettings();
      // The two subscriptions match the ones made by the setters. Without them, changes in add-in
      // or schedule settings would not raise events on this profile.
      _addinSettings.PropertyChanged += AddinSettings_PropertyChanged;
      _scheduleInfo.PropertyChanged += this.ScheduleInfo_PropertyChanged;
    }

    #endregion

    #region Properties

    public AddinSettings AddinSettings
    {
      get => _addinSettings;
      set
      {
        // The handler is attached only when UpdateAssignment returns true, so assigning the
        // instance that is already held does not add a second subscription.
        if (this.UpdateAssignment(ref _addinSettings, value))
        {
          _addinSettings.PropertyChanged += AddinSettings_PropertyChanged;
        }
      }
    }

    public AppendSourcePathMode AppendSourcePath
    {
      get => _appendSourcePath;
      set => this.UpdateAssignment(ref _appendSourcePath, value);
    }

    public ProfileGroup Category
    {
      get => _category;
      set => this.UpdateAssignment(ref _category, value);
    }

    public bool CompletedWithErrors
    {
      get => _completedWithErrors;
      set => this.UpdateAssignment(ref _completedWithErrors, value);
    }

    public CopyFlags CopyFlags
    {
      get => _copyFlags;
      set => this.UpdateAssignment(ref _copyFlags, value);
    }

    public CopyMode CopyMode
    {
      get => _copyMode;
      set => this.UpdateAssignment(ref _copyMode, value);
    }

    public string Description
    {
      get => _description;
      set => this.UpdateAssignment(ref _description, value);
    }

    public EndPointConfiguration Destination
    {
      get => _destination;
      set => this.UpdateAssignment(ref _destination, value);
    }

    [Category("Behavior")]
    [DefaultValue(typeof(ErrorAction), "Continue")]
    public ErrorAction ErrorAction
    {
      get => _errorAction;
      set => this.UpdateAssignment(ref _errorAction, value);
    }

    /// <summary>
    /// Plain setter, so assigning Errors raises no property change event. The attributes hide it
    /// from property grids and designer serialization.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public FileOperationResultCollection Errors
    {
      get => _errors;
      set => _errors = value;
    }

    public FilterCollection ExclusionFilters
    {
      get => _exclusionFilters;
      set => this.UpdateAssignment(ref _exclusionFilters, value);
    }

    /// <summary>
    /// Plain setter with no change event. Read overwrites it with the saved id, so a clone keeps
    /// the original Id, not the Guid made by its constructor.
    /// </summary>
    [Browsable(false)]
    public Guid Id
    {
      get => _id;
      set => _id = value;
    }

    public bool IncludeSubFolders
    {
      get => _includeSubFolders;
      set => this.UpdateAssignment(ref _includeSubFolders, value);
    }

    public FilterCollection InclusionFilters
    {
      get => _inclusionFilters;
      set => this.UpdateAssignment(ref _inclusionFilters, value);
    }

    /// <summary>
    /// Plain setter, so assigning a result raises no change event.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ProfileRunResult LastResult
    {
      get => _result;
      set => _result = value;
    }

    [Browsable(false)]
    public DateTime? LastRun
    {
      get => _lastRun;
      set => this.UpdateAssignment(ref _lastRun, value);
    }

    public SlidingDate MaximumAge
    {
      get => _maximumAge;
      set => this.UpdateAssignment(ref _maximumAge, value);
    }

    public SlidingDate MinimumAge
    {
      get => _minimumAge;
      set => this.UpdateAssignment(ref _minimumAge, value);
    }

    public string Name
    {
      get => _name;
      set => this.UpdateAssignment(ref _name, value);
    }

    [Browsable(false)]
    public DateTime? NextRun
    {
      get => _nextRun;
      set => this.UpdateAssignment(ref _nextRun, value);
    }

    [Category("Behavior")]
    [DefaultValue(typeof(RetryAction), "Retry")]
    public RetryAction RetryAction
    {
      get => _retryAction;
      set => this.UpdateAssignment(ref _retryAction, value);
    }

    /// <summary>
    /// The DefaultValue text matches DefaultRetryInterval, which is thirty seconds.
    /// </summary>
    [Category("Behavior")]
    [DefaultValue(typeof(TimeSpan), "00:00:30")]
    public TimeSpan RetryDelay
    {
      get => _retryInterval;
      set => this.UpdateAssignment(ref _retryInterval, value);
    }

    public ProgramInfo RunAfter
    {
      get => _runAfter;
      set => this.UpdateAssignment(ref _runAfter, value);
    }

    public ProgramInfo RunBefore
    {
      get => _runBefore;
      set => this.UpdateAssignment(ref _runBefore, value);
    }

    public ProfileScheduleInfo Schedule
    {
      get => _scheduleInfo;
      set
      {
        // The old handler is removed before the new one is attached. Reassigning the same instance
        // therefore still leaves exactly one subscription.
        if (_scheduleInfo != null)
        {
          _scheduleInfo.PropertyChanged -= ScheduleInfo_PropertyChanged;
        }

        this.UpdateAssignment(ref _scheduleInfo, value);

        if (_scheduleInfo != null)
        {
          _scheduleInfo.PropertyChanged += ScheduleInfo_PropertyChanged;
        }
      }
    }

    public EndPointConfiguration Source
    {
      get => _source;
      set => this.UpdateAssignment(ref _source, value);
    }

    [Browsable(false)]
    public ProfileStatus Status
    {
      get => _status;
      set => this.UpdateAssignment(ref _status, value);
    }

    public bool UseGlobalExclusionFilters
    {
      get => _useGlobalExclusionFilters;
      set => this.UpdateAssignment(ref _useGlobalExclusionFilters, value);
    }

    public bool UseGlobalInclusionFilters
    {
      get => _useGlobalInclusionFilters;
      set => this.UpdateAssignment(ref _useGlobalInclusionFilters, value);
    }

    public string VolumeLabel
    {
      get => _volumeLabel;
      set => this.UpdateAssignment(ref _volumeLabel, value);
    }

    /// <summary>
    /// Kept as one string and written unchanged as the excludedProcesses attribute.
    /// </summary>
    [Category("")]
    [DefaultValue("")]
    public string ExcludedProcessNames
    {
      get => _excludedProcessNames;
      set => this.UpdateAssignment(ref _excludedProcessNames, value);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Makes a deep copy by round-tripping through XML. Only what Write saves survives, so
    /// Category, Status, Errors and LastResult keep the new instance's constructor values.
    /// </summary>
    public Profile Clone()
    {
      Profile clone;
      XmlDocument document;
      SerializationOptions options;

      options = new SerializationOptions();

      using (Stream stream = new MemoryStream())
      {
        using (XmlWriter writer = CyotekXml.CreateXmlWriter(stream))
        {
          this.Write(writer, options);
        }

        // The writer has been disposed by this point, so its buffered output is in the stream.
        // Rewinding lets XmlDocument.Load read from the start.
        stream.Seek(0, SeekOrigin.Begin);

        document = new XmlDocument();
        document.Load(stream);
      }

      // The saved id replaces the constructor's Guid during Read, so the clone shares the source's
      // Id.
      clone = new Profile();
      clone.Read(document.DocumentElement, options);

      return clone;
    }

    internal void Read(XmlNode root, SerializationOptions options)
    {
      XmlNode node;

      // Set before anything is loaded, so schedule change events raised while loading cannot
      // recompute NextRun.
      _isDeserializing = true;

      try
      {
        node = root.SelectSingleNode("AddinSettings");

        ((IXmlPersistance)_addinSettings).Read(options.FileName, node);

        node = root.SelectSingleNode("General");

        _volumeLabel = node.AttributeAsString("volumeLabel");
        // When attributes are missing, the fallbacks are CopyMode.None, CopyFlags.None,
        // ErrorAction.Continue, RetryAction.Retry and a thirty-second retry interval.
        _copyMode = node.AttributeAsEnum("mode", CopyMode.None);
        _id = root.AttributeAsGuid("id");
        _name = root.AttributeAsString("name");
        _retryInterval = node.AttributeAsTimeSpan("retryInterval", Profile.DefaultRetryInterval);
        _errorAction = node.AttributeAsEnum("errorAction", ErrorAction.Continue);
        _copyFlags = node.AttributeAsEnum("copyFlags", CopyFlags.None);
        _retryAction = node.AttributeAsEnum("retryAction", RetryAction.Retry);
        // Description is a child element of the root, not an attribute of General, which matches
        // where Write puts it.
        _description = root.SelectSingleNode("Description").AsString();
        _minimumAge = ReadSlidingDate((node == null ? null : node.SelectSingleNode("MinimumAge")));
        _maximumAge = ReadSlidingDate((node == null ? null : node.SelectSingleNode("MaximumAge")));
        _excludedProcessNames = node.AttributeAsString("excludedProcesses");

        node = root.SelectSingleNode("InclusionFilters");
        // New collections replace the current ones. Loading therefore replaces the filters instead
        // of adding to them, and any references held to the old collections stop tracking the
        // profile.
        _inclusionFilters = new FilterCollection();
        _useGlobalInclusionFilters = node.AttributeAsBoolean("useGlobal");
        foreach (XmlNode item in node.SelectNodes("Filter"))
        {
          _inclusionFilters.Add(item.AsString());
        }

        node = root.SelectSingleNode("ExclusionFilters");
        _exclusionFilters = new FilterCollection();
        _useGlobalExclusionFilters = node.AttributeAsBoolean("useGlobal");
        foreach (XmlNode item in node.SelectNodes("Filter"))
        {
          _exclusionFilters.Add(item.AsString());
        }

        node = root.SelectSingleNode("Source");

        _includeSubFolders = node.AttributeAsBoolean("includeSubFolders");

        this.ReadEndPoint(out _source, node, options);

        node = root.SelectSingleNode("Destination");

        // Parsed case-insensitively. Enum.Parse throws if the text is neither a name nor a number
        // of AppendSourcePathMode.
        _appendSourcePath = (AppendSourcePathMode)Enum.Parse(typeof(AppendSourcePathMode), node.AttributeAsString("appendSourcePath"), true);

        this.ReadEndPoint(out _destination, node, options);

        node = root.SelectSingleNode("Status");
        _lastRun = node.AttributeAsDate("lastRun");
        _completedWithErrors = node.AttributeAsBoolean("completedWithErrors");

        // Goes through the Schedule setter so the new instance gets the change handler. Events it
        // raises while loading are ignored because _isDeserializing is set.
        this.Schedule = new ProfileScheduleInfo();
        node = root.SelectSingleNode("Schedule");
        // The saved next run is kept as stored. It would be recomputed only if the schedule
        // changes after loading finishes.
        _nextRun = node.AttributeAsDate("nextRun");
        ((IXmlPersistance)_scheduleInfo).Read(options.FileName, node);

        _runBefore = new ProgramInfo();
        ((IXmlPersistance)_runBefore).Read(options.FileName, root.SelectSingleNode("Programs/RunBefore"));
        _runAfter = new ProgramInfo();
        ((IXmlPersistance)_runAfter).Read(options.FileName, root.SelectSingleNode("Programs/RunAfter"));
      }
      finally
      {
        _isDeserializing = false;
      }
    }

    /// <summary>
    /// Writes one Profile element. Read finds children by name, so the order of the child elements
    /// here does not matter to it. The type and assembly attributes are written but Read does not
    /// use them.
    /// </summary>
    internal void Write(XmlWriter writer, SerializationOptions options)
    {
      writer.WriteStartElement("Profile");

      // Records the runtime type's full name and its assembly's simple name on the root element.
      writer.WriteAttributeString("type", this.GetType().FullName);
      writer.WriteAttributeString("assembly", this.GetType().Assembly.GetName().Name);
      writer.WriteAttributeString("id", _id);
      writer.WriteAttributeString("name", _name);

      writer.WriteElementString("Description", _description);

      writer.WriteStartElement("General");

      writer.WriteAttributeString("mode", _copyMode.ToString());
      writer.WriteAttributeString("copyFlags", _copyFlags.ToString());
      writer.WriteAttributeString("errorAction", (int)_errorAction);
      writer.WriteAttributeString("retryAction", (int)_retryAction);
      writer.WriteAttributeString("retryInterval", _retryInterval.ToString());
      writer.WriteAttributeString("volumeLabel", _volumeLabel);
      writer.WriteAttributeString("excludedProcesses", this.ExcludedProcessNames);

      WriteSlidingDate(writer, "MinimumAge", _minimumAge);
      WriteSlidingDate(writer, "MaximumAge", _maximumAge);

      writer.WriteEndElement();

      writer.WriteStartElement("Status");
      writer.WriteAttributeString("lastRun", _lastRun);
      writer.WriteAttributeString("completedWithErrors", _completedWithErrors);
      writer.WriteEndElement();

      writer.WriteStartElement("Source");
      writer.WriteAttributeString("includeSubFolders", _includeSubFolders);

      if (_source != null)
      {
        writer.WriteAttributeString("endPointType", _source.Definition.ConfigName);

        ((IXmlPersistance)_source).Write(options.FileName, writer);
      }

      writer.WriteEndElement();

      writer.WriteStartElement("Destination");
      writer.WriteAttributeString("appendSourcePath", _appendSourcePath.ToString());

      // In Delete mode no destination end point is written, so reading the result back leaves
      // Destination null.
      if (_copyMode != CopyMode.Delete)
      {
        if (_destination != null)
        {
          writer.WriteAttributeString("endPointType", _destination.Definition.ConfigName);

          ((IXmlPersistance)_destination).Write(options.FileName, writer);
        }
      }

      writer.WriteEndElement();

      writer.WriteStartElement("InclusionFilters");
      writer.WriteAttributeString("useGlobal", _useGlobalInclusionFilters);
      writer.WriteElementString("Filter", _inclusionFilters);
      writer.WriteEndElement();

      writer.WriteStartElement("ExclusionFilters");
      writer.WriteAttributeString("useGlobal", _useGlobalExclusionFilters);
      writer.WriteElementString("Filter", _exclusionFilters);
      writer.WriteEndElement();

      writer.WriteStartElement("Schedule");
      writer.WriteAttributeString("nextRun", _nextRun);

      ((IXmlPersistance)_scheduleInfo).Write(options.FileName, writer);

      writer.WriteEndElement();

      writer.WriteStartElement("Programs");

      writer.WriteStartElement("RunBefore");
      // The RunBefore and RunAfter elements are always written, possibly empty, so the
      // Programs/RunBefore and Programs/RunAfter paths used by Read always find a node.
      if (_runBefore != null)
      {
        ((IXmlPersistance)_runBefore).Write(options.FileName, writer);
      }
      writer.WriteEndElement();

      writer.WriteStartElement("RunAfter");
      if (_runAfter != null)
      {
        ((IXmlPersistance)_runAfter).Write(options.FileName, writer);
      }
      writer.WriteEndElement();

      writer.WriteEndElement();

      ((IXmlPersistance)_addinSettings).Write(options.FileName, writer);

      writer.WriteEndElement();
    }

    /// <summary>
    /// Passes on the add-in's own event arguments, so listeners see the add-in property's name, not
    /// "AddinSettings".
    /// </summary>
    private void AddinSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      this.OnPropertyChanged(e);
    }

    /// <summary>
    /// An empty or missing endPointType gives null. A name known to EndPointManager creates a
    /// configuration that reads its settings from the same Source or Destination node.
    /// </summary>
    private void ReadEndPoint(out EndPointConfiguration endPoint, XmlNode node, SerializationOptions options)
    {
      string name = node.AttributeAsString("endPointType");

      if (!string.IsNullOrEmpty(name))
      {
        endPoint = EndPointManager.All.CreateConfiguration(name);

        if (endPoint != null)
        {
          ((IXmlPersistance)endPoint).Read(options.FileName, node);
        }
        else
        {
          // An unknown endPointType stops the whole Read. The fields assigned earlier keep their
          // new values, and _isDeserializing is still cleared.
          throw new InvalidOperationException(string.Format(CultureInfo.CurrentCulture, Resources.PROFILE_MANAGER_ENDPOINT_NOT_FOUND, name));
        }
      }
      else
      {
        endPoint = null;
      }
    }

    /// <summary>
    /// Returns SlidingDate.Empty when the element is missing. Because Write omits empty dates, that
    /// round-trips back to empty.
    /// </summary>
    private SlidingDate ReadSlidingDate(XmlNode node)
    {
      SlidingDate date;

      if (node != null)
      {
        DateTime? absoluteDate = node.AttributeAsDate("absoluteDate");

        // An absoluteDate attribute takes priority. Only when it is absent is slidingDays used; a
        // saved slidingDays="7" gives new SlidingDate(7).
        if (absoluteDate != null)
        {
          date = new SlidingDate(absoluteDate.Value);
        }
        else
        {
          date = new SlidingDate(node.AttributeAsInteger("slidingDays"));
        }
      }
      else
      {
        date = SlidingDate.Empty;
      }

      return date;
    }

    /// <summary>
    /// Fires on every schedule change outside Read and computes NextRun from LastRun. The NextRun
    /// event is then raised again explicitly, even when the computed value is unchanged.
    /// </summary>
    private void ScheduleInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (!_isDeserializing)
      {
        this.NextRun = _scheduleInfo.GetNextTime(_lastRun);

        this.OnPropertyChanged(new PropertyChangedEventArgs("NextRun"));
      }
    }

    /// <summary>
    /// Writes nothing for an empty date. Otherwise it writes exactly one of slidingDays or
    /// absoluteDate, the pair that ReadSlidingDate reads back.
    /// </summary>
    private void WriteSlidingDate(XmlWriter writer, string name, SlidingDate date)
    {
      if (!date.IsEmpty)
      {
        writer.WriteStartElement(name);

        // A nonzero SlidingAge wins. For example, SlidingAge 7 writes slidingDays="7", and only a
        // zero age writes the absolute date instead.
        if (date.SlidingAge != 0)
        {
          writer.WriteAttributeString("slidingDays", date.SlidingAge);
        }
        else
        {
          writer.WriteAttributeString("absoluteDate", date.AbsoluteDate);
        }

        writer.WriteEndElement();
      }
    }

    /// <summary>
    /// Gets a value indicating whether the profile is in a status that shouldn't be reset.
    /// </summary>
    /// <param name="status">The status of a <see cref="Profile"/>.</param>
    /// <returns><c>true</c> if the status is not safe, <c>false</c> otherwise.</returns>
    public static bool UnsafeStatus(ProfileStatus status)
    {
      // True for Queued and InProgress, and false for every other status.
      return status == ProfileStatus.Queued || status == ProfileStatus.InProgress;
    }

    #endregion
  }
}
