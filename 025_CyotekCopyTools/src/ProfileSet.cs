/*
 * Keeps a set of copy profiles and their groups, saves it to and loads it from an XML file, and
 * picks which profiles should run at startup, at shutdown or because they are due. Change
 * notifications from the profile and group collections are relayed as the set's own events and
 * then as Changed. Changed can save the file at once when AutoSave is on and a file name is known.
 * Property changes mark the set dirty unless updates are locked, and Load and Save clear that
 * flag. Load checks the file with CanFileBeOpened, reads the root attributes, and then hands the
 * rest to Read, which mirrors the layout Write produces.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Xml;
using Cyotek.Collections;
using Cyotek.Data;
using Cyotek.IO;
using Cyotek.Xml;
using Path = Cyotek.IO.Path;

namespace Cyotek.CopyTools
{
  public class ProfileSet : PropertyNotificationObject, IDirty, IEnumerable<Profile>
  {
    #region Constants

    /// <summary>
    /// Each event stores its handlers in the inherited Events store under one of these static keys,
    /// so only events that have subscribers take space.
    /// </summary>
    private static readonly object _changedEventKey = new object();

    private static readonly object _groupAddedEventKey = new object();

    private static readonly object _groupChangedEventKey = new object();

    private static readonly object _groupRemovedEventKey = new object();

    private static readonly object _groupsClearedEventKey = new object();

    private static readonly object _profileAddedEventKey = new object();

    private static readonly object _profileChangedEventKey = new object();

    private static readonly object _profileRemovedEventKey = new object();

    private static readonly object _profilesClearedEventKey = new object();

    #endregion

    #region Instance Fields

    private string _fileName;

    private ProfileGroupCollection _groups;

    private ProfileCollection _profiles;

    private bool _autoSave;

    private string _edition;

    /// <summary>
    /// Version read from the file being loaded, as opposed to the Version property, which is what
    /// Save writes.
    /// </summary>
    private Version _fileVersion;

    private DateTime? _lastSaved;

    private bool _isDirty;

    #endregion

    #region Constructors

    public ProfileSet()
    {
      this.Groups = new ProfileGroupCollection();
      this.Profiles = new ProfileCollection(true);
      // Assigning the two collections can raise change notifications, which mark the set dirty
      // through OnPropertyChanged, so a new empty set is reset to clean here.
      this.IsDirty = false;
    }

    #endregion

    #region Events

    [Category("Property Changed")]
    public event EventHandler Changed
    {
      add => this.Events.AddHandler(ProfileSet._changedEventKey, value);
      remove => this.Events.RemoveHandler(ProfileSet._changedEventKey, value);
    }

    [Category("Property Changed")]
    public event EventHandler<ProfileGroupEventArgs> GroupAdded
    {
      add => this.Events.AddHandler(ProfileSet._groupAddedEventKey, value);
      remove => this.Events.RemoveHandler(ProfileSet._groupAddedEventKey, value);
    }

    [Category("Property Changed")]
    public event EventHandler<ProfileGroupPropertyChangedEventArgs> GroupChanged
    {
      add => this.Events.AddHandler(ProfileSet._groupChangedEventKey, value);
      remove => this.Events.RemoveHandler(ProfileSet._groupChangedEventKey, value);
    }

    [Category("Property Changed")]
    public event EventHandler<ProfileGroupEventArgs> GroupRemoved
    {
      add => this.Events.AddHandler(ProfileSet._groupRemovedEventKey, value);
      remove => this.Events.RemoveHandler(ProfileSet._groupRemovedEventKey, value);
    }

    [Category("Property Changed")]
    public event EventHandler GroupsCleared
    {
      add => this.Events.AddHandler(ProfileSet._groupsClearedEventKey, value);
      remove => this.Events.RemoveHandler(ProfileSet._groupsClearedEventKey, value);
    }

    [Category("Property Changed")]
    public event EventHandler<ProfileEventArgs> ProfileAdded
    {
      add => this.Events.AddHandler(ProfileSet._profileAddedEventKey, value);
      remove => this.Events.RemoveHandler(ProfileSet._profileAddedEventKey, value);
    }

    [Category("Property Changed")]
    public event EventHandler<ProfilePropertyChangedEventArgs> ProfileChanged
    {
      add => this.Events.AddHandler(ProfileSet._profileChangedEventKey, value);
      remove => this.Events.RemoveHandler(ProfileSet._profileChangedEventKey, value);
    }

    [Category("Property Changed")]
    public event EventHandler<ProfileEventArgs> ProfileRemoved
    {
      add => this.Events.AddHandler(ProfileSet._profileRemovedEventKey, value);
      remove => this.Events.RemoveHandler(ProfileSet._profileRemovedEventKey, value);
    }

    [Category("Property Changed")]
    public event EventHandler ProfilesCleared
    {
      add => this.Events.AddHandler(ProfileSet._profilesClearedEventKey, value);
      remove => this.Events.RemoveHandler(ProfileSet._profilesClearedEventKey, value);
    }

    #endregion

    #region Protected Properties

    /// <summary>
    /// The root element names accepted on open; Save writes the first one as the document root.
    /// </summary>
    protected string[] Signatures => new[] { Strings.RootElementName };

    /// <summary>
    /// Version stamped into saved files; it is also in Versions, so a file this class saves passes
    /// its own open check.
    /// </summary>
    protected Version Version => new Version(1, 0, 1, 0);

    /// <summary>
    /// Versions that CanFileBeOpened accepts, compared with System.Version equality, so "1.0.1"
    /// (revision -1) does not match 1.0.1.0.
    /// </summary>
    protected Version[] Versions => new[] { new Version("1.0.0.0"), new Version("1.0.0.1"), new Version("1.0.1.0") };

    #endregion

    #region Public Properties

    public static string DefaultFileName => global::System.IO.Path.Combine(ApplicationEnvironment.UserSettingsFolder, Strings.DefaultFileName);

    /// <summary>
    /// Builds a throwaway instance only to reuse the overridable open check.
    /// </summary>
    public static bool IsProject(string fileName) => new ProfileSet().CanFileBeOpened(fileName);

    [Browsable(false)]
    public bool IsDirty
    {
      get => this._isDirty;
      set => this._isDirty = value;
    }

    public bool AutoSave
    {
      get => this._autoSave;
      set => this._autoSave = value;
    }

    [Browsable(false)]
    public string Edition
    {
      get => this._edition;
      set => this._edition = value;
    }

    [Browsable(false)]
    public string FileName
    {
      get => this._fileName;
      set => this.UpdateAssignment(ref this._fileName, value, propertyName: nameof(this.FileName));
    }

    [Browsable(false)]
    public Version FileVersion
    {
      get => this._fileVersion;
      set => this._fileVersion = value;
    }

    public ProfileGroupCollection Groups
    {
      get => this._groups;
      protected set
      {
        // Handlers are detached from the old collection first, so a replaced collection no longer
        // drives this set's events or autosave.
        if (this._groups != null)
        {
          this._groups.CollectionChanged -= this.GroupsChanged;
          this._groups.ProfileGroupChanged -= this.GroupPropertyChanged;
        }

        this.UpdateAssignment(ref this._groups, value);

        if (value != null)
        {
          value.CollectionChanged += this.GroupsChanged;
          value.ProfileGroupChanged += this.GroupPropertyChanged;
        }
      }
    }

    [Browsable(false)]
    public DateTime? LastSaved
    {
      get => this._lastSaved;
      set => this._lastSaved = value;
    }

    public ProfileCollection Profiles
    {
      get => this._profiles;
      protected set
      {
        if (this._profiles != null)
        {
          this._profiles.CollectionChanged -= this.ProfilesChanged;
          this._profiles.ProfileChanged -= this.ProfilePropertyChanged;
        }

        this.UpdateAssignment(ref this._profiles, value);

        if (value != null)
        {
          value.CollectionChanged += this.ProfilesChanged;
          value.ProfileChanged += this.ProfilePropertyChanged;
        }
      }
    }

    public bool CanAutomaticallyRun(Profile profile)
    {
      bool result;

      // Profiles forced to manual or cancelled never run automatically; any other status runs
      // unless Profile.UnsafeStatus flags it.
      if (profile.Schedule.ForceManual)
      {
        result = false;
      }
      else if (profile.Status == ProfileStatus.Cancelled)
      {
        result = false;
      }
      else
      {
        result = !Profile.UnsafeStatus(profile.Status);
      }

      return result;
    }

    public virtual bool CanFileBeOpened(string fileName)
    {
      bool result;

      // An empty name is rejected with ArgumentNullException rather than returning false.
      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException(nameof(fileName));
      }

      result = false;

      try
      {
        string fileType = null;

        using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
        using (XmlReader reader = XmlReader.Create(fileStream))
        {
          if (reader.Read())
          {
            // When the document starts with an XML declaration, reading moves on to the first
            // start element so the root name and attributes can be checked.
            if (reader.NodeType == XmlNodeType.XmlDeclaration)
            {
              // move past file declarartion
              do
              {
                if (!reader.Read())
                {
                  break;
                }
              } while (!reader.IsStartElement());
            }

            fileType = reader.Name;

            if (this.Signatures.Any(e => fileType.Equals(e, StringComparison.OrdinalIgnoreCase)))
            {
              // With a non-empty version list the root must carry a version attribute in that
              // list; a missing attribute leaves the result false.
              if (this.Versions.Length > 0 && this.Version != null)
              {
                string versionString = reader.GetAttribute(Strings.VersionAttributeName);

                if  (!string.IsNullOrEmpty(versionString))
                { 
                  Version version = new Version(versionString);

                  result = this.Versions.Contains(version);
                }
              }
              else
              {
                result = true;
              }
            }
          }
        }
      }
      catch
      {
        // ignore
      }

      return result;
    }

    public Profile[] GetShutdownProfiles()
    {
      IList<Profile> profiles;

      profiles = new List<Profile>();

      foreach (Profile profile in this)
      {
        // ForceManual wins over the shutdown flag, so a profile marked for both is left out.
        if (profile.Schedule.RunAtShutDown && !profile.Schedule.ForceManual)
        {
          profiles.Add(profile);
        }
      }

      // The matches are returned through the Sort extension on the list.
      return profiles.Sort();
    }

    public Profile[] GetStartupProfiles()
    {
      IList<Profile> profiles;

      profiles = new List<Profile>();

      foreach (Profile profile in this)
      {
        // Same filter as GetShutdownProfiles but on the startup flag.
        if (profile.Schedule.RunAtStartup && !profile.Schedule.ForceManual)
        {
          profiles.Add(profile);
        }
      }

      return profiles.Sort();
    }

    public virtual Profile[] GetWaitingProfiles()
    {
      IList<Profile> profiles;

      profiles = new List<Profile>();

      foreach (Profile profile in this)
      {
        if (this.CanAutomaticallyRun(profile))
        {
          DateTime? nextRun = profile.NextRun;

          if (nextRun.HasValue)
          {
            // A profile is due only when its next run is strictly earlier than now; a profile with
            // no next run is never waiting.
            if (nextRun < SystemTime.Now)
            {
              EndPointConfiguration endpoint;

              // The destination decides the device check when there is one; otherwise the source
              // is used.
              endpoint = profile.Destination ?? profile.Source;

              // The profile is kept when the endpoint is not local, or no volume label is
              // required, or every location is ready and each carries the expected label. For
              // example, a local destination with a label and two locations is skipped if either
              // drive is not ready.
              if ((endpoint.Definition.Options & EndPointDefinitionOptions.Local) != EndPointDefinitionOptions.Local
                  || string.IsNullOrEmpty(profile.VolumeLabel)
                  || (endpoint.Locations.All(Path.IsDeviceReady) && endpoint.Locations.All(e => Path.DoesVolumeLabelMatch(e, profile.VolumeLabel))))
              {
                profiles.Add(profile);
              }
            }
          }
        }
      }

      return profiles.Sort();
    }

    public virtual void Load(string fileName)
    {
      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException(nameof(fileName));
      }

      if (!System.IO.File.Exists(fileName))
      {
        throw new FileNotFoundException();
      }

      // The file is opened twice: once for the signature and version check, then again here for
      // the real read.
      if (!this.CanFileBeOpened(fileName))
      {
        throw new InvalidDataException();
      }

      try
      {
        // Updates are locked while loading, so property changes made by the load do not mark the
        // set dirty through OnPropertyChanged.
        using (IDeferredObservable observer = this.LockUpdates())
        using (FileStream fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
        {
          XmlReaderSettings readerSettings;

          readerSettings = new XmlReaderSettings();
          readerSettings.ConformanceLevel = ConformanceLevel.Document;

          using (XmlReader reader = XmlReader.Create(fileStream, readerSettings))
          {
            if (reader.Read())
            {
              if (reader.NodeType == XmlNodeType.XmlDeclaration)
              {
                // move past file declaration
                do
                {
                  if (!reader.Read())
                  {
                    break;
                  }
                } while (!reader.IsStartElement());
              }

              string versionString;

              // The reader sits on the root element here, so its attributes are read before Read
              // consumes the document.
              versionString = reader.AttributeAsString(Strings.VersionAttributeName);

              // FileVersion is only replaced when the file carries a version; otherwise the
              // earlier value stays.
              if (!string.IsNullOrEmpty(versionString))
              {
                this.FileVersion = new Version(versionString);
              }

              this.Edition = reader.AttributeAsString(Strings.EditionAttributeName);

              // The attribute name matches the one Save writes the timestamp under.
              this.LastSaved = reader.AttributeAsDate(Strings.LastSavedPropertyName);

              this.Read(reader,
                new SerializationOptions
                {
                  FileName = fileName,
                  Version = this.FileVersion
                });

              // FileName is only set after the content was read, so a failed load keeps the
              // previous name.
              this.FileName = fileName;

              this.IsDirty = false;
            }
          }
        }
      }
      finally
      {
        // Runs even when reading throws, so a failed load also leaves the set marked clean.
        this.IsDirty = false;
      }
    }

    public virtual void Save(string fileName, bool createBackup, int maximumBackups)
    {
      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException(nameof(fileName));
      }

      // The document is written to a temporary name supplied by TempFile.SaveFile; keeping backups
      // is turned off by passing zero as the backup count.
      TempFile.SaveFile(fileName, delegate(string temporaryFileName)
                                    {
                                      using (FileStream fileStream = System.IO.File.Create(temporaryFileName))
                                      using (XmlWriter writer = CyotekXml.CreateXmlWriter(fileStream))
                                      {
                                        writer.WriteStartDocument(true);

                                        // Root element plus version, generator, edition and
                                        // last-saved attributes form the header Load and
                                        // CanFileBeOpened read back.
                                        writer.WriteStartElement(this.Signatures[0]);

                                        writer.WriteAttributeString(Strings.VersionAttributeName, this.Version.ToString());
                                        writer.WriteAttributeString(Strings.GeneratorAttributeName, AssemblyHelpers.GetProductTitle() + @" " + AssemblyHelpers.GetProductVersion());
                                        writer.WriteAttributeString(Strings.EditionAttributeName, AssemblyHelpers.GetProductEdition());
                                        writer.WriteAttributeString(Strings.LastSavedPropertyName, SystemTime.UtcNow);

                                        this.Write(writer,
                                          new SerializationOptions
                                          {
                                            FileName = fileName,
                                            Version = this.Version
                                          });

                                        writer.WriteEndElement();

                                        writer.WriteEndDocument();
                                      }
                                    }, createBackup ? maximumBackups : 0);

      // Only reached when SaveFile returns, so on a failed save the old file name and dirty flag
      // stay as they were.
      this.FileName = fileName;
      this.IsDirty = false;
    }

    public void Save() => this.Save(this.FileName);

    /// <summary>
    /// Backups default to on with at most three copies when the settings hold no values.
    /// </summary>
    public void Save(string fileName) => this.Save(fileName, SettingsKey.DefaultSettings.GetBoolean(Strings.BackUpSettingKey, true), SettingsKey.DefaultSettings.GetInt32(Strings.MaximumBackupSettingKey, 3));

    #endregion

    #region Protected Methods

    protected virtual void OnChanged(EventArgs e)
    {
      // Autosave only happens when a file name is known; a name with no directory part, such as a
      // bare file name, makes GetDirectoryName return empty and throws.
      if (this.AutoSave)
      {
        if (!string.IsNullOrEmpty(this.FileName))
        {
          string path;

          path = global::System.IO.Path.GetDirectoryName(this.FileName);

          if (string.IsNullOrEmpty(path))
          {
            throw new InvalidOperationException(@"Directory not known.");
          }

          if (!System.IO.Directory.Exists(path))
          {
            System.IO.Directory.CreateDirectory(path);
          }

          // The save runs before Changed handlers are called, so they see the set already saved
          // and clean.
          this.Save();
        }
      }

      EventHandler handler;

      handler = (EventHandler)this.Events[ProfileSet._changedEventKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnGroupAdded(ProfileGroupEventArgs e)
    {
      EventHandler<ProfileGroupEventArgs> handler;

      handler = (EventHandler<ProfileGroupEventArgs>)this.Events[ProfileSet._groupAddedEventKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnGroupChanged(ProfileGroupPropertyChangedEventArgs e)
    {
      EventHandler<ProfileGroupPropertyChangedEventArgs> handler;

      handler = (EventHandler<ProfileGroupPropertyChangedEventArgs>)this.Events[ProfileSet._groupChangedEventKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnGroupRemoved(ProfileGroupEventArgs e)
    {
      EventHandler<ProfileGroupEventArgs> handler;

      // Profiles in the removed group lose their category before handlers run, so no profile keeps
      // pointing at a group the set no longer holds.
      foreach (Profile profile in this.Profiles.Where(profile => profile.Category == e.ProfileGroup))
      {
        profile.Category = null;
      }

      handler = (EventHandler<ProfileGroupEventArgs>)this.Events[ProfileSet._groupRemovedEventKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnGroupsCleared(EventArgs e)
    {
      // A cleared group list leaves every profile without a category.
      foreach (Profile profile in this.Profiles)
      {
        profile.Category = null;
      }

      EventHandler handler;

      handler = (EventHandler)this.Events[ProfileSet._groupsClearedEventKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnProfileAdded(ProfileEventArgs e)
    {
      EventHandler<ProfileEventArgs> handler;

      handler = (EventHandler<ProfileEventArgs>)this.Events[ProfileSet._profileAddedEventKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnProfileChanged(ProfilePropertyChangedEventArgs e)
    {
      EventHandler<ProfilePropertyChangedEventArgs> handler;

      handler = (EventHandler<ProfilePropertyChangedEventArgs>)this.Events[ProfileSet._profileChangedEventKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnProfileRemoved(ProfileEventArgs e)
    {
      EventHandler<ProfileEventArgs> handler;

      handler = (EventHandler<ProfileEventArgs>)this.Events[ProfileSet._profileRemovedEventKey];

      handler?.Invoke(this, e);
    }

    protected virtual void OnProfilesCleared(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[ProfileSet._profilesClearedEventKey];

      handler?.Invoke(this, e);
    }

    protected override void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      // Only changes made while no update lock is held mark the set dirty.
      if (((IObservableObject)this).LockCount == 0)
      {
        this.IsDirty = true;
      }

      base.OnPropertyChanged(e);
    }

    protected virtual void Read(XmlReader reader, SerializationOptions options)
    {
      XmlDocument document;
      XmlElement root;

      document = new XmlDocument();
      document.Load(reader);

      root = document.DocumentElement;

      // Profiles are loaded before groups because each group's member list holds profile ids that
      // are resolved against the freshly loaded profiles.
      using (IDeferredObservable profilesUpdates = this._profiles.LockUpdates())
      {
        using (IDeferredObservable groupUpdates = this._groups.LockUpdates())
        {
          Profile profile;
          ProfileGroup group;

          this._profiles.Clear();

          foreach (XmlNode node in root.SelectNodes("descendant::Profiles/Profile"))
          {
            profile = new Profile();
            profile.Read(node, options);
            this._profiles.Add(profile);
          }

          this._groups.Clear();

          foreach (XmlNode node in root.SelectNodes("descendant::Groups/Group"))
          {
            group = new ProfileGroup();
            ((IXmlPersistance)group).Read(options.FileName, node);

            foreach (XmlNode profileNode in node.SelectNodes("Profiles/" + Strings.ItemPropertyName))
            {
              Profile targetProfile;

              // Ids with no matching profile are skipped, so a stale member entry is dropped
              // silently.
              targetProfile = this._profiles[profileNode.AsGuid()];

              if (targetProfile != null)
              {
                targetProfile.Category = group;
              }
            }

            this._groups.Add(group);
          }

          // Both pending flags are cleared before their locks are disposed, so the bulk clear and
          // reload is not left marked as a pending update.
          groupUpdates.IsUpdatePending = false;
        }

        profilesUpdates.IsUpdatePending = false;
      }
    }

    protected virtual void Write(XmlWriter writer, SerializationOptions options)
    {
      XmlWriter currentWriter;

      currentWriter = writer;

      // Groups are written first, each with the ids of its member profiles; profiles with no
      // category appear under no group.
      currentWriter.WriteStartElement(Strings.GroupsPropertyName);

      foreach (ProfileGroup group in this.Groups)
      {
        writer.WriteStartElement(Strings.GroupPropertyName);

        ((IXmlPersistance)group).Write(options.FileName, writer);

        writer.WriteStartElement(Strings.ProfilesPropertyName);

        foreach (Profile profile in this.Profiles.Where(e => e.Category == group))
        {
          writer.WriteElementString(Strings.ItemPropertyName, profile.Id);
        }

        writer.WriteEndElement();

        writer.WriteEndElement();
      }

      writer.WriteEndElement();

      // Full profile data follows in its own element, which Read finds through the
      // Profiles/Profile path.
      writer.WriteStartElement(Strings.ProfilesPropertyName);

      foreach (Profile profile in this.Profiles)
      {
        profile.Write(writer, options);
      }

      writer.WriteEndElement();
    }

    #endregion

    #region Private Methods

    private void ProfilePropertyChanged(object sender, ProfilePropertyChangedEventArgs e)
    {
      this.OnProfileChanged(e);

      // NextRun changes still raise ProfileChanged but not Changed, so rescheduling after each run
      // neither autosaves nor raises Changed.
      if (e.PropertyName != ProfileExtensions.NextRun)
      {
        // don't indicate changes to the profile set when the next run happens
        this.OnChanged(e);
      }
    }

    private void ProfilesChanged(object sender, ObservableCollectionChangedEventArgs<Profile> e)
    {
      switch (e.ChangeType)
      {
        case ChangeType.Insert:
          this.OnProfileAdded(new ProfileEventArgs(e.Item));
          break;
        case ChangeType.Remove:
          this.OnProfileRemoved(new ProfileEventArgs(e.Item));
          break;
        // A replace is reported as an addition of the new item only.
        case ChangeType.Replace:
          this.OnProfileAdded(new ProfileEventArgs(e.Item));
          break;
        case ChangeType.Clear:
          this.OnProfilesCleared(EventArgs.Empty);
          break;
      }

      // Every collection change, of any kind, ends in Changed and so may autosave.
      this.OnChanged(e);
    }

    private void GroupPropertyChanged(object sender, ProfileGroupPropertyChangedEventArgs e)
    {
      this.OnGroupChanged(e);
      this.OnChanged(e);
    }

    private void GroupsChanged(object sender, ObservableCollectionChangedEventArgs<ProfileGroup> e)
    {
      switch (e.ChangeType)
      {
        case ChangeType.Insert:
          this.OnGroupAdded(new ProfileGroupEventArgs(e.Item));
          break;
        case ChangeType.Remove:
          this.OnGroupRemoved(new ProfileGroupEventArgs(e.Item));
          break;
        // As with profiles, a replaced group is reported as added.
        case ChangeType.Replace:
          this.OnGroupAdded(new ProfileGroupEventArgs(e.Item));
          break;
        case ChangeType.Clear:
          this.OnGroupsCleared(EventArgs.Empty);
          break;
      }

      this.OnChanged(e);
    }

    #endregion

    #region IEnumerable Interface

    /// <summary>
    /// Enumerating the set enumerates its profiles; the startup, shutdown and waiting queries rely
    /// on this.
    /// </summary>
    public IEnumerator<Profile> GetEnumerator() => this.Profiles.GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();

    #endregion
  }
}
