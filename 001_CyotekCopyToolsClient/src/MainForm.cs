/*
 * MainForm is the main window of a copy-profile tool that runs in the notification area. It owns
 * the loaded ProfileSet, the selected group and profiles, and a ProfileScheduler, and it turns
 * scheduler events into tray icon, taskbar progress, status bar and tooltip updates. Start-up runs
 * in a fixed order in OnFormInitialized: the scheduler is created before the default set is
 * opened, because the ProfileSet setter hands the set to it. Closing, and the session-end query in
 * WndProc, can be deferred while shutdown profiles run. The _shutdownSessionEnding flag lets
 * ProfileRunner_BusyChanged finish that close once the scheduler goes idle.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.Collections;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.CopyTools.Client.Properties;
using Cyotek.CopyTools.Commands;
using Cyotek.CopyTools.Editors;
using Cyotek.CopyTools.Editors.Design;
using Cyotek.ExceptionHandler;
using Cyotek.IO;
using Cyotek.Win32;
using Cyotek.Windows.Forms;
using Cyotek.Windows.Forms.IndirectUi;
using Directory = System.IO.Directory;
using File = System.IO.File;
using Path = System.IO.Path;

namespace Cyotek.CopyTools.Client
{
  public sealed partial class MainForm : ApplicationForm, ICopyToolsApplication
  {
    /// <summary>
    /// Created in SetupDriveDetection, with DeviceAdded routed to OnNewDriveDetected. It is
    /// disposed and set to null when a close goes ahead, and Dispose only disposes it if it is
    /// still set.
    /// </summary>
    private DriveDetector _driveDetector;

    /// <summary>
    /// One log viewer window, reused across ViewLog calls and created again only when it is null or
    /// has been disposed.
    /// </summary>
    private LogViewerForm _logger;

    /// <summary>
    /// Created only when StartMinimized is set. It fires once, then stops and disposes itself in
    /// DeferredCategoriesTabStripSetup.
    /// </summary>
    private System.Windows.Forms.Timer _logViewerTimer;

    /// <summary>
    /// The last percent for which a shutdown-block reason was registered in
    /// ProfileRunner_StatusChanged. It is reset to 0 by any update that is not FileCopy, so the
    /// next changed percent registers a new reason.
    /// </summary>
    private int _percent;

    private ProfileScheduler _profilerRunner;

    private ProfileSet _profileSet;

    /// <summary>
    /// Wait while the startup delay is pending and None when started with the autorun option. After
    /// that OnIsSuspendedChanged sets it to Started or None. EnableOrDisableScheduler reads it to
    /// choose the queue button text.
    /// </summary>
    private SchedulerState _schedulerState;

    private ProfileGroup _selectedProfileGroup;

    private SelectedProfileCollection _selectedProfiles;

    /// <summary>
    /// Shown while shutdown profiles run on exit. While it exists it receives percent and status
    /// text, and an idle scheduler closes it instead of this form.
    /// </summary>
    private RunShutdownProfilesDialog _shutDownForm;

    /// <summary>
    /// Set once shutdown profiles start, either on exit or on a session-end query. It stops a user
    /// close from collapsing to the tray, keeps shutdown profiles from starting twice, and makes
    /// the form close when the scheduler goes idle.
    /// </summary>
    private bool _shutdownSessionEnding;

    private System.ComponentModel.IContainer components;

    private CommandToolStripContainer _toolStrip;

    private ProfileListView _jobsListView;

    private Cyotek.Windows.Forms.SplitContainer _splitContainer;

    private ImageList _imageListLarge;

    private ImageList _jobImageList;

    private CategoriesTabStrip _categoriesTabStrip;

    private NotifyIcon _notifyIcon;

    private ImageList _imageListSmall;

    #region Static Fields

    /// <summary>
    /// Keys into the form's Events list. Each event's add and remove use the same key that its
    /// On... method reads to get the combined handler.
    /// </summary>
    private static readonly object _isBusyChangedEvent = new object();
    private static readonly object _isSuspendedChangedEvent = new object();
    private static readonly object _profileRunEvent = new object();
    private static readonly object _queueChangedEvent = new object();
    private static readonly object _selectedProfileGroupChangedEvent = new object();
    private static readonly object _selectedProfilesChangedEvent = new object();

    #endregion

    #region Constructors

    public MainForm()
    {
      // Must run first, because the designer creates _toolStrip and every other control field.
      this.InitializeComponent();

      // Hands the designer-created container to the base form, which is why this can only follow
      // InitializeComponent.
      this.ToolStripContainer = this._toolStrip;
    }

    #endregion

    #region Events

    public event EventHandler IsBusyChanged
    {
      add => this.Events.AddHandler(_isBusyChangedEvent, value);
      remove => this.Events.RemoveHandler(_isBusyChangedEvent, value);
    }

    public event EventHandler IsSuspendedChanged
    {
      add => this.Events.AddHandler(_isSuspendedChangedEvent, value);
      remove => this.Events.RemoveHandler(_isSuspendedChangedEvent, value);
    }

    public event EventHandler<ProfileEventArgs> ProfileRun
    {
      add => this.Events.AddHandler(_profileRunEvent, value);
      remove => this.Events.RemoveHandler(_profileRunEvent, value);
    }

    public event EventHandler QueueChanged
    {
      add => this.Events.AddHandler(_queueChangedEvent, value);
      remove => this.Events.RemoveHandler(_queueChangedEvent, value);
    }

    public event EventHandler SelectedProfileGroupChanged
    {
      add => this.Events.AddHandler(_selectedProfileGroupChangedEvent, value);
      remove => this.Events.RemoveHandler(_selectedProfileGroupChangedEvent, value);
    }

    public event EventHandler SelectedProfilesChanged
    {
      add => this.Events.AddHandler(_selectedProfilesChangedEvent, value);
      remove => this.Events.RemoveHandler(_selectedProfilesChangedEvent, value);
    }

    #endregion

    #region Interfaces

    /// <summary>
    /// Builds a profile in the current group with sub-folders included. It is added to the set only
    /// when the dialog returns OK; on cancel the method returns null and the set is unchanged. The
    /// window is restored from the tray first so the dialog is visible.
    /// </summary>
    Profile ICopyToolsApplication.CreateProfile()
    {
      Profile profile;

      this.RestoreFromTray();

      profile = new Profile
      {
        Category = _selectedProfileGroup,
        IncludeSubFolders = true
      };

      using (ProfileEditorDialog dialog = new ProfileEditorDialog(profile))
      {
        dialog.Text = Resources.MainForm_CreateNewProfile_Create_Profile;

        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
          _profileSet.Profiles.Add(profile);
        }
        else
        {
          profile = null;
        }
      }

      return profile;
    }

    /// <summary>
    /// The clone gets a prefixed name, no LastRun, the current group and a new Id, so it does not
    /// share an identity with the source. It joins the set only on OK; otherwise null is returned.
    /// A null argument throws before any UI appears.
    /// </summary>
    Profile ICopyToolsApplication.DuplicateProfile(Profile profile)
    {
      Profile duplicate;

      if (profile == null)
      {
        throw new ArgumentNullException(nameof(profile), nameof(profile));
      }

      this.RestoreFromTray();

      duplicate = profile.Clone();
      duplicate.Name = Resources.MainForm_DuplicateProfile_Copy_of__ + duplicate.Name;
      duplicate.LastRun = null;
      duplicate.Category = _selectedProfileGroup;
      duplicate.Id = Guid.NewGuid();

      using (ProfileEditorDialog dialog = new ProfileEditorDialog(duplicate))
      {
        dialog.Text = Resources.MainForm_DuplicateProfile_Duplicate_Profile;

        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
          _profileSet.Profiles.Add(duplicate);
        }
        else
        {
          duplicate = null;
        }
      }

      return duplicate;
    }

    /// <summary>
    /// The dialog works on the given profile object. The return value is true only when it closes
    /// with OK.
    /// </summary>
    bool ICopyToolsApplication.EditProfile(Profile profile)
    {
      bool result;

      if (profile == null)
      {
        throw new ArgumentNullException(nameof(profile), nameof(profile));
      }

      this.RestoreFromTray();

      using (ProfileEditorDialog dialog = new ProfileEditorDialog(profile))
      {
        dialog.Text = Resources.MainForm_EditProfile_Edit_Profile;
        result = dialog.ShowDialog(this) == DialogResult.OK;
      }

      return result;
    }

    void ICopyToolsApplication.PreviewProfile(Profile profile)
    {
      // Scheduler callbacks may arrive on worker threads, so the call is re-run on the UI thread
      // before the form is created.
      if (this.InvokeRequired)
      {
        this.Invoke(new Action<Profile>(((ICopyToolsApplication) this).PreviewProfile), profile);
      }
      else
      {
        // A new modeless preview window is created on each call, owned by this form.
        PreviewProfileForm view = new PreviewProfileForm(profile);

        view.Show(this);
      }
    }

    void ICopyToolsApplication.ViewLog()
    {
      ((ICopyToolsApplication) this).ViewLog(Path.Combine(_appSettings.LogPath, "Copy Tools.log"));
    }

    void ICopyToolsApplication.ViewLog(string fileName)
    {
      // The status text is set only while idle, because during a copy ProfileRunner_StatusChanged
      // owns the status bar. It is cleared again once the window has been created.
      if (_logger == null || _logger.IsDisposed || !_logger.Visible)
      {
        bool idle;

        idle = !_profilerRunner.IsBusy;

        if (idle)
        {
          this.Application.StatusText = Resources.MainForm_DisplayLog_Opening_log;
        }

        if (_logger == null || _logger.IsDisposed)
        {
          _logger = new LogViewerForm();
        }

        if (idle)
        {
          this.Application.StatusText = string.Empty;
        }
      }

      // The log is reloaded when the window is hidden or is showing a different file. An already
      // visible window on the same file is only brought to the front.
      if (!_logger.Visible || !string.Equals(fileName, _logger.FileName))
      {
        _logger.FileName = fileName;
        _logger.ReloadLog();
      }

      if (!_logger.Visible)
      {
        _logger.Show(this.Application.MainForm);
      }
      else
      {
        _logger.SetForegroundWindow();
      }
    }

    bool ICopyToolsApplication.IsBusy => this.IsBusy;

    CopyToolsAppSettings ICopyToolsApplication.Settings => _appSettings;

    ProfileScheduler ICopyToolsApplication.ProfilerRunner
    {
      get => _profilerRunner;
      // Every handler is detached from the old scheduler before the new one gets the same set, so
      // a replaced scheduler cannot keep calling into this form.
      set
      {
        if (_profilerRunner != null)
        {
          _profilerRunner.BusyChanged -= this.ProfileRunner_BusyChanged;
          _profilerRunner.Exception -= this.ProfileRunner_Exception;
          _profilerRunner.Run -= this.ProfileRunner_Run;
          _profilerRunner.StatusChanged -= this.ProfileRunner_StatusChanged;
          _profilerRunner.EnabledChanged -= this.ProfileRunner_EnabledChanged;
          _profilerRunner.QueueChanged -= this.ProfileRunner_QueueChanged;
          _profilerRunner.ProfileAvailabilityStateChanged -= this.ProfilerRunner_ProfileAvailabilityStateChanged;
        }

        _profilerRunner = value;

        if (value != null)
        {
          _profilerRunner.BusyChanged += this.ProfileRunner_BusyChanged;
          _profilerRunner.EnabledChanged += this.ProfileRunner_EnabledChanged;
          _profilerRunner.QueueChanged += this.ProfileRunner_QueueChanged;
          _profilerRunner.Run += this.ProfileRunner_Run;
          _profilerRunner.StatusChanged += this.ProfileRunner_StatusChanged;
          _profilerRunner.Exception += this.ProfileRunner_Exception;
          _profilerRunner.ProfileAvailabilityStateChanged += this.ProfilerRunner_ProfileAvailabilityStateChanged;
        }
      }
    }

    /// <summary>
    /// Stops the running copy and empties the queue; the scheduler keeps running, so shutdown profiles can
    /// still run before the program exits.
    /// </summary>
    private void StopJobs()
    {
      _profilerRunner?.CancelAll();
    }

    private void ProfilerRunner_ProfileAvailabilityStateChanged(object sender, ProfileAvailabilityStateChange e)
    {
      // Only writes an available or unavailable line to the system log for the profile.
      SystemLog.RaiseLogEvent(string.Format(Resources.MainForm_ProfilerRunner_ProfileAvailabilityStateChanged, e.Profile.Name, e.State ? Resources.MainForm_ProfilerRunner_ProfileAvailabilityStateChanged_Available : Resources.MainForm_ProfilerRunner_ProfileAvailabilityStateChanged_Unavailable));
    }

    ProfileSet ICopyToolsApplication.ProfileSet
    {
      get => _profileSet;
      // Goes through the private ProfileSet setter so events, scheduler, views and service
      // registration are all rewired.
      set => this.ProfileSet = value;
    }

    ProfileGroup ICopyToolsApplication.SelectedProfileGroup
    {
      get => _selectedProfileGroup;
      // Assigning a group always clears the profile selection through
      // OnSelectedProfileGroupChanged, even when the same group is assigned again.
      set
      {
        _selectedProfileGroup = value;
        this.OnSelectedProfileGroupChanged(EventArgs.Empty);
      }
    }

    SelectedProfileCollection ICopyToolsApplication.SelectedProfiles
    {
      get => _selectedProfiles;
      // Moves the CollectionChanged subscription from the old collection to the new one, so
      // selection changes raise SelectedProfilesChanged.
      set
      {
        if (_selectedProfiles != null)
        {
          _selectedProfiles.CollectionChanged -= this.SelectedProfiles_CollectionChanged;
        }

        _selectedProfiles = value;

        if (value != null)
        {
          _selectedProfiles.CollectionChanged += this.SelectedProfiles_CollectionChanged;
        }
      }
    }

    #endregion

    #region Properties

    public Cyotek.Windows.Forms.ListView JobsListView => _jobsListView;

    /// <summary>
    /// False before CreateScheduler runs, so UI update methods can use it safely during start-up.
    /// </summary>
    private bool IsBusy => _profilerRunner != null && _profilerRunner.IsBusy;

    /// <summary>
    /// Requires _selectedProfiles and _profilerRunner to be set already; OpenDefaultProfileSet and
    /// CreateScheduler arrange this. The new value must not be null, because its events are
    /// subscribed without a check.
    /// </summary>
    private ProfileSet ProfileSet
    {
      get => _profileSet;
      set
      {
        bool restart;

        _selectedProfiles.Clear();

        _selectedProfileGroup = null;
        restart = false;

        if (_profileSet != null)
        {
          // A running scheduler is stopped while the set is swapped and then restarted on the new
          // set. This way it never runs against a half-detached set.
          if (_profilerRunner.IsRunning)
          {
            _profilerRunner.Stop();
            restart = true;
          }

          _profileSet.GroupsCleared -= this.ProfileSet_GroupsCleared;
          _profileSet.GroupRemoved -= this.ProfileSet_GroupRemoved;
          _profileSet.Profiles.CollectionChanged -= this.ProfileSet_CollectionChanged;
          _profileSet.ProfileChanged -= this.ProfileSet_ProfileChanged;

          // The old set's service registration is removed so the one added for the new set
          // replaces it.
          ServiceManager.Current.RemoveService<ProfileSet>();
        }

        _profileSet = value;

        _profileSet.GroupsCleared += this.ProfileSet_GroupsCleared;
        _profileSet.GroupRemoved += this.ProfileSet_GroupRemoved;
        _profileSet.Profiles.CollectionChanged += this.ProfileSet_CollectionChanged;
        _profileSet.ProfileChanged += this.ProfileSet_ProfileChanged;
        _profileSet.AutoSave = true;

        // The scheduler gets the new set before it is restarted.
        _profilerRunner.ProfileSet = _profileSet;

        // the scheduler stopped above goes on with the new set
        if (restart)
        {
          _profilerRunner.Start();
        }

        this.Document = _profileSet;

        ServiceManager.Current.AddService<ProfileSet>(_profileSet);

        // Both views are rebound to the new set's profiles and groups.
        _jobsListView.Bind(_profileSet);
        _categoriesTabStrip.Bind(_profileSet);

        // Null arguments skip the selection switch in ProfileSet_CollectionChanged, so only the
        // job count text is refreshed.
        this.ProfileSet_CollectionChanged(null, null);
      }
    }

    /// <summary>
    /// Gets the settings for this instance.
    /// </summary>
    /// <value>The settings.</value>
    private CopyToolsAppSettings _appSettings => (CopyToolsAppSettings) this.Settings;

    #endregion

    #region Methods

    #region Overridden Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        _driveDetector?.Dispose();

        _profilerRunner?.Dispose();

        components?.Dispose();

        // The log viewer is a separate top-level window, so it is closed and disposed here.
        if (_logger != null)
        {
          _logger.Close();
          _logger.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    protected override bool NewFileCore()
    {
      // The setter wires the empty set to the scheduler and the views before its file name is set
      // to the default path.
      this.ProfileSet = new ProfileSet();

      _profileSet.FileName = ProfileSet.DefaultFileName;
      _profileSet.AutoSave = true;

      return true;
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      // A plain click on close, when no shutdown is in progress, the settings do not ask for exit
      // and the application is not exiting, only hides the window to the tray.
      if (e.CloseReason == CloseReason.UserClosing && !_shutdownSessionEnding && !_appSettings.ExitIfApplicationWindowClosed && !global::Cyotek.ApplicationServices.ServiceManager.Current.IsApplicationExiting)
      {
        e.Cancel = true;
        this.CollapseToTray();
      }
      else
      {
        // During a copy the user must confirm; answering No keeps the window open. Otherwise
        // StopJobs cancels the running and queued copies, even when nothing is busy.
        if (this.IsBusy && MessageWindow.Show(Resources.MainForm_OnFormClosing_CopyToolsBusy, Resources.MainForm_OnFormClosing_Confirm, this.Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
        {
          e.Cancel = true;
        }
        else
        {
          this.StopJobs();
        }

        if (!e.Cancel)
        {
          // The close is cancelled so the shutdown profiles can run first.
          // ProfileRunner_BusyChanged finishes the close when the scheduler goes idle. On that
          // second pass the flag is already set, so the profiles are not started again.
          if (!_shutdownSessionEnding && _appSettings.RunShutdownProfilesOnExit && _profileSet.GetShutdownProfiles().Any())
          {
            e.Cancel = true;
            _shutdownSessionEnding = true;

            this.RunShutDownProfiles(ExitMode.Normal);
          }
        }

        if (!e.Cancel)
        {
          // Reached only when the close really goes ahead: drive events stop, the scheduler stops
          // and the window is hidden.
          if (_driveDetector != null)
          {
            _driveDetector.Dispose();
            _driveDetector = null;
          }

          if (_profilerRunner != null)
          {
            if (_profilerRunner.IsRunning)
            {
              _profilerRunner.Stop();
            }
          }

          this.Hide();
        }
      }

      base.OnFormClosing(e);
    }

    protected override void OnFormInitialized(EventArgs eventArgs)
    {
      // The order matters. The scheduler must exist before the default set is opened, because the
      // ProfileSet setter hands the set to it. InitializeScheduler comes last because its delayed
      // start reads _profileSet.
      this.CreateImageCache();
      this.InitializeView();
      this.CreateScheduler();
      this.OpenDefaultProfileSet();
      this.InitializeScheduler();

      if (_appSettings.StartMinimized)
      {
        // A 1 ms timer moves CollapseToTray to the first message-loop tick after initialization
        // has finished.
        _logViewerTimer = new System.Windows.Forms.Timer();
        _logViewerTimer.Tick += this.DeferredCategoriesTabStripSetup;
        _logViewerTimer.Interval = 1;
        _logViewerTimer.Start();
      }

      this.UpdateTrayIcon();
      this.SetupDriveDetection();

      base.OnFormInitialized(eventArgs);
    }

    /// <summary>
    /// Runs once: the timer stops and disposes itself, then the window goes to the tray.
    /// </summary>
    private void DeferredCategoriesTabStripSetup(object sender, EventArgs e)
    {
      _logViewerTimer.Stop();

      _logViewerTimer.Dispose();

      this.CollapseToTray();
    }

    protected override void OnOptionDialogInitializing(OptionDialogInitializationEventArgs e)
    {
      // the group that Tools > Options asks for, whose pages the base form embeds
      if (e.Name == "Settings")
      {
        // The settings pages are registered as a service before base.OnOptionDialogInitializing
        // builds the dialog.
        global::Cyotek.ApplicationServices.ServiceManager.Current.AddService<UiSettingGroupPageCollection>(SettingsPageBuilder.CreateSettingPages());

        e.Categories.Add(typeof(GlobalFiltersSettingsEditor), Resources.GlobalFiltersSettingsEditor_Global_Filters, Resources.GlobalFiltersSettingsEditor_Global_Filters_Description);
      }

      base.OnOptionDialogInitializing(e);
    }

    protected override void OnRestoredFromTray(EventArgs e)
    {
      base.OnRestoredFromTray(e);

      // Restoring can change the window state, so the tray icon and taskbar overlay are worked out
      // again.
      this.UpdateTrayIcon();
    }

    protected override void OnShown(EventArgs e)
    {
      EventArgs runs = e;

      base.OnShown(runs);

      if (_jobsListView.CanFocus)
      {
        _jobsListView.Focus();
      }
    }

    /// <summary>
    /// Runs synchronously and returns an already completed task. A file that is not a profile set
    /// project throws InvalidDataException before anything is loaded. The set is upgraded before it
    /// is assigned, so the scheduler never sees the older version.
    /// </summary>
    protected override Task<OpenFileResult> OpenFileCoreAsync(string fileName)
    {
      bool isProject;

      isProject = ProfileSet.IsProject(fileName);

      if (!isProject)
      {
        throw new InvalidDataException(Resources.MainForm_OpenFileCore_The_file_is_not_a_valid_Copy_Tools_Profile_Set_project);
      }

      ProfileSet profileSet = new ProfileSet();

      profileSet.Load(fileName);

      this.UpgradeProfileSet(profileSet);

      this.ProfileSet = profileSet;

      return Task.FromResult(OpenFileResult.Open);
    }

    /// <summary>
    /// Saves synchronously and always reports success.
    /// </summary>
    protected override Task<bool> SaveFileCoreAsync(string fileName)
    {
      _profileSet.Save(fileName);

      return Task.FromResult(true);
    }

    protected override void WndProc(ref Message m)
    {
      // The Windows message that asks whether the session may end; its lParam carries the
      // ENDSESSION flags.
      const int WM_QUERYENDSESSION = 0x0011;

      bool handled;

      handled = false;

      if (m.Msg == WM_QUERYENDSESSION)
      {
        NativeConstants.ENDSESSION flags = (NativeConstants.ENDSESSION) (int) m.LParam.ToInt64();

        // The session end is held back only when the application itself is not being closed
        // (CloseApp), no shutdown is in progress, the scheduler is running and the set has
        // shutdown profiles.
        if (!flags.HasFlag(NativeConstants.ENDSESSION.CloseApp) && !_shutdownSessionEnding && _profilerRunner != null && _profilerRunner.IsRunning && _profileSet != null && _profileSet.GetShutdownProfiles().Any())
        {
          handled = true;

          // Returning zero refuses the end of the session while the shutdown profiles run.
          m.Result = new IntPtr(0);

          _shutdownSessionEnding = true;

          if (this.IsMinimizedToTray)
          {
            this.RestoreFromTray();
          }

          // On Vista and later a block reason is registered and the scheduler runs the shutdown
          // profiles directly. Older systems show the shutdown dialog instead, in logoff or
          // shutdown mode depending on the Logoff flag.
          if (OS.IsVistaOrGreater)
          {
            Win32Interop.RegisterBlockShutdown(this.Handle, Resources.WM_QUERYENDSESSION_);

            _profilerRunner.RunShutDownProfiles();
          }
          else
          {
            this.RunShutDownProfiles(flags.HasFlag(NativeConstants.ENDSESSION.Logoff) ? ExitMode.UserLogoff : ExitMode.Shutdown);
          }
        }
      }

      // A message handled here skips base.WndProc, so the zero result is not overwritten.
      if (!handled)
      {
        base.WndProc(ref m);
      }
    }

    #endregion

    #region Profiler Runner Event Handlers

    private void ProfileRunner_Run(object sender, ProfileEventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new Action<object, ProfileEventArgs>(this.ProfileRunner_Run), sender, e);
      }
      else
      {
        this.UpdateTrayIcon();

        // Failed or partially completed runs show a long-lived error balloon; clicking it opens
        // the log through OpenLogViewer.
        if (e.Profile.Status == ProfileStatus.Failed || e.Profile.Status == ProfileStatus.PartiallyCompleted)
        {
          _notifyIcon.ShowBalloonTip(300000, Resources.MainForm_ProfileRunner_Run_Failed_Title, string.Format(Resources.MainForm_ProfileRunner_Run_Failed_Text, e.Profile.Name), ToolTipIcon.Error);
        }

        this.OnProfileRun(e);
      }
    }

    #endregion

    #region Overridden Event Method Callers

    private void OnIsBusyChanged(EventArgs e)
    {
      EventHandler handler;

      // The tray icon and command visibility are updated before external handlers are told about
      // the busy change.
      this.UpdateTrayIcon();
      this.UpdateUi();

      handler = (EventHandler) this.Events[_isBusyChangedEvent];

      handler?.Invoke(this, e);
    }

    private void OnIsSuspendedChanged(EventArgs e)
    {
      EventHandler handler;

      // The first enable after a start that waits for the startup delay runs the startup profiles
      // once. The state then becomes Started or None, so later pause and resume toggles do not run
      // them again.
      if (_schedulerState == SchedulerState.Wait && _profilerRunner.IsRunning)
      {
        _profilerRunner.RunStartupProfiles();
      }

      _schedulerState = _profilerRunner.Enabled ? SchedulerState.Started : SchedulerState.None;

      this.EnableOrDisableScheduler();
      this.UpdateTrayIcon();
      this.UpdateTrayText(null);

      handler = (EventHandler) this.Events[_isSuspendedChangedEvent];

      handler?.Invoke(this, e);
    }

    private void OnProfileRun(ProfileEventArgs e)
    {
      EventHandler<ProfileEventArgs> handler;

      handler = (EventHandler<ProfileEventArgs>) this.Events[_profileRunEvent];

      handler?.Invoke(this, e);
    }

    private void OnQueueChanged(EventArgs e)
    {
      EventHandler handler;

      this.UpdateUi();

      handler = (EventHandler) this.Events[_queueChangedEvent];

      handler?.Invoke(this, e);
    }

    private void OnSelectedProfileGroupChanged(EventArgs e)
    {
      EventHandler handler;

      // Selected profiles belong to the previous group, so they are cleared before listeners
      // react.
      _selectedProfiles.Clear();

      handler = (EventHandler) this.Events[_selectedProfileGroupChangedEvent];

      handler?.Invoke(this, e);
    }

    private void OnSelectedProfilesChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler) this.Events[_selectedProfilesChangedEvent];

      handler?.Invoke(this, e);
    }

    #endregion

    #region Profile Set Event Handlers

    private void ProfileSet_CollectionChanged(object sender, ObservableCollectionChangedEventArgs<Profile> e)
    {
      if (e != null)
      {
        // A removed profile leaves the selection and a reset clears it, so the selection never
        // holds profiles that are no longer in the set.
        switch (e.ChangeType)
        {
          case ChangeType.ItemRemoved:
            if (_selectedProfiles.Contains(e.Item))
            {
              _selectedProfiles.Remove(e.Item);
            }
            break;

          case ChangeType.Reset:
            _selectedProfiles.Clear();
            break;
        }
      }

      // The count and a plural suffix fill the job count text: 1 gives an empty suffix and 3 gives
      // "s".
      this.StatusStrip.Items["_statusBarItemStatus"].Text = string.Format(Resources.MainForm_ProfileSet_CollectionChanged_0_jobs, this.ProfileSet.Profiles.Count, this.ProfileSet.Profiles.Count == 1 ? string.Empty : "s");
    }

    private void ProfileSet_GroupRemoved(object sender, ProfileGroupEventArgs e)
    {
      // The selected group is cleared only when it is the one removed.
      if (e.ProfileGroup == ((ICopyToolsApplication) this).SelectedProfileGroup)
      {
        ((ICopyToolsApplication) this).SelectedProfileGroup = null;
      }
    }

    private void ProfileSet_GroupsCleared(object sender, EventArgs e)
    {
      ((ICopyToolsApplication) this).SelectedProfileGroup = null;
    }

    private void ProfileSet_ProfileChanged(object sender, ProfilePropertyChangedEventArgs e)
    {
      // A LastRun change, or an empty property name meaning every property, can change the error
      // state that UpdateTrayIcon checks.
      if (e.PropertyName == nameof(Profile.LastRun) || string.IsNullOrEmpty(e.PropertyName))
      {
        this.UpdateTrayIcon();
      }
    }

    #endregion

    #region Profile Runner Event Handlers

    private void ProfileRunner_BusyChanged(object sender, EventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new Action<object, EventArgs>(this.ProfileRunner_BusyChanged), sender, e);
      }
      else
      {
        this.EnableOrDisableScheduler();

        this.OnIsBusyChanged(EventArgs.Empty);

        // When the scheduler goes idle during a deferred exit, this completes the close: the
        // shutdown dialog is closed if it is open, otherwise the main form.
        if (!this.IsBusy)
        {
          if (_shutdownSessionEnding)
          {
            if (_shutDownForm != null)
            {
              _shutDownForm.Close();
            }
            else
            {
              this.Close();
            }
          }
        }
      }
    }

    private void ProfileRunner_EnabledChanged(object sender, EventArgs e)
    {
      this.OnIsSuspendedChanged(EventArgs.Empty);
    }

    private void ProfileRunner_Exception(object sender, ProfileExceptionEventArgs e)
    {
      // The exception is marked handled before the UI thread is reached. CopyToolsException is not
      // shown to the user; any other exception goes to the exception manager with the profile
      // name.
      e.ExceptionHandled = true;

      if (this.InvokeRequired)
      {
        this.Invoke(new Action<object, ProfileExceptionEventArgs>(this.ProfileRunner_Exception), sender, e);
      }
      else
      {
        if (!(e.Exception is CopyToolsException))
        {
          ExceptionManager.ProcessUserException(e.Exception, Resources.MainForm_ProfileRunner_Exception_Exception, string.Format(Resources.MainForm_ProfileRunner_Exception_Copy_operation_failed_on_job__0, e.Profile.Name));
        }
      }
    }

    private void ProfileRunner_QueueChanged(object sender, EventArgs e)
    {
      this.OnQueueChanged(EventArgs.Empty);
    }

    private void ProfileRunner_StatusChanged(object sender, ProfileStatusEventArgs e)
    {
      // Updates that arrive while the application exits are ignored, and only updates during a
      // busy run change the UI.
      if (!ServiceManager.Current.IsApplicationExiting)
      {
        if (this.InvokeRequired)
        {
          this.Invoke(new Action<object, ProfileStatusEventArgs>(this.ProfileRunner_StatusChanged), sender, e);
        }
        else
        {
          bool runnerIsBusy = _profilerRunner.IsBusy;

          if (runnerIsBusy)
          {
            // A percent outside 0–100, or a cleanup pass, makes the taskbar progress
            // indeterminate. For example, -1 gives an indeterminate bar and 42 gives a normal bar
            // at 42 of 100.
            if (!e.Percent.Between(0, 100) || e.UpdateMode == StatusUpdateMode.Cleanup)
            {
              WindowsTaskbar.SetProgressState(this.Handle, ProgressBarState.Indeterminate);
            }
            else
            {
              WindowsTaskbar.SetProgressState(this.Handle, ProgressBarState.Normal);
              WindowsTaskbar.SetProgressValue(this.Handle, e.Percent, 100);
            }

            if (_appSettings.ShowCopyProgress)
            {
              ((IProgressBarCommand) this.CommandManager[Resources.MainForm_ProgressCommand]).Value = e.Percent;
            }

            if (_shutDownForm != null)
            {
              _shutDownForm.Percent = e.Percent;
            }

            string status;
            string preview;

            preview = string.Empty;

            // Any mode except FileCopy resets _percent, so the next preview is registered again.
            if (e.UpdateMode != StatusUpdateMode.FileCopy)
            {
              _percent = 0;
            }

            switch (e.UpdateMode)
            {
              case StatusUpdateMode.Cleanup:
                status = Resources.MainForm_StatusChanged_Running_cleanup__0_;

                preview = Resources.MainForm_StatusChanged_Deleting_file____1__2__;
                break;

              case StatusUpdateMode.Copy:
                status = Resources.MainForm_StatusChanged_Copying__0_;

                preview = Resources.MainForm_StatusChanged_Copying__0__File__1__2__;
                break;

              case StatusUpdateMode.FileCopy:
                // In the format below, {0} is the profile name, {1} the destination and {2} the
                // source. The operation name's {0} and {source} are mapped onto {1} and {2} to fit
                // those arguments.
                status = !_appSettings.ShowCopyProgress || !_appSettings.ShowCopyFileNames
                  ? Resources.MainForm_StatusChanged_Copying__0_
                  : OperationNameConverter.Convert(e.Operation).Replace("{0}", "{1}").Replace("{source}", "{2}");

                preview = Resources.MainForm_StatusChanged_Copied__0___2__to__1__;
                break;

              // Other update modes clear the taskbar progress and leave the status text empty.
              default:
                WindowsTaskbar.SetProgressState(this.Handle, ProgressBarState.NoProgress);
                status = string.Empty;
                break;
            }

            this.UpdateTrayText(e);

            status = string.Format(status, e.Profile.Name, e.Operation.Destination, e.Operation.Source);

            // The block reason is registered again only when the percent changes, which avoids a
            // call for every status update.
            if (!string.IsNullOrEmpty(preview) && e.Percent != _percent)
            {
              _percent = e.Percent;

              preview = string.Format(preview, e.Profile.Name, e.Percent);

              Win32Interop.RegisterBlockShutdown(this.Handle, preview);
            }

            // The status text is pushed only when it changes. It also clears the wait cursor and
            // is copied to the shutdown dialog.
            if (this.StatusText != status)
            {
              this.StatusText = status;

              this.UseWaitCursor = false;

              if (_shutDownForm != null)
              {
                _shutDownForm.StatusText = status;
              }
            }
          }
        }
      }
    }

    private void SelectedProfiles_CollectionChanged(object sender, ObservableCollectionChangedEventArgs<Profile> e)
    {
      this.OnSelectedProfilesChanged(e);
    }

    #endregion

    #region Helpers

    private void ApplyStartupDelay()
    {
      // The setting is in seconds: 30 sleeps 30000 ms. This runs on a thread-pool task started by
      // InitializeScheduler, not on the UI thread.
      Thread.Sleep(_appSettings.StartupDelay * 1000);
    }

    private void CommandsListView_ViewChanged(object sender, EventArgs e)
    {
      // Saves the list view's current mode to the settings; InitializeView reads it back at
      // start-up.
      _appSettings.ViewMode = (int) ((System.Windows.Forms.ListView) sender).View;
    }

    private void CreateImageCache()
    {
      // The image sizes come from ProfileImageCache, replacing the designer's 16 and 32 pixel
      // sizes.
      _jobImageList.ImageSize = ProfileImageCache.GetMaximumSize(ImageSize.Small);
      _imageListLarge.ImageSize = ProfileImageCache.GetMaximumSize(ImageSize.Large);

      // State images are keyed by status name, and the list view uses them as its StateImageList.
      _imageListSmall.Images.Add("Queued", Icons.ProfileStatusQueued);
      _imageListSmall.Images.Add("InProgress", Icons.ProfileStatusInProgress);
      _imageListSmall.Images.Add("Completed", Icons.ProfileStatusCompleted);
      _imageListSmall.Images.Add("Failed", Icons.ProfileStatusFailed);
      _imageListSmall.Images.Add("Warning", Icons.ProfileStatusCancelled);
      _imageListSmall.Images.Add("PartiallyCompleted", Icons.ProfileStatusWarning);
    }

    private void CreateScheduler()
    {
      ProfileScheduler scheduler;

      // Started with Enabled false. StartProfilesAfterDelay is the only place in this form that
      // sets Enabled.
      scheduler = new ProfileScheduler(_appSettings);
      scheduler.Enabled = false;
      scheduler.Start();

      ((ICopyToolsApplication) this).ProfilerRunner = scheduler;
    }

    /// <summary>
    /// Marshals to the UI thread. During a copy it registers a shutdown-block reason and shows the
    /// busy image; when idle it removes the reason and shows ready or waiting depending on Enabled.
    /// </summary>
    private void EnableOrDisableScheduler()
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new MethodInvoker(this.EnableOrDisableScheduler));
      }
      else
      {
        Image busyImage;
        Image stateImage;
        IToolbarButtonCollection buttons;

        if (this.IsBusy)
        {
          Win32Interop.RegisterBlockShutdown(this.Handle, Resources.MainForm_EnableOrDisableScheduler_Waiting_for_copy_operation_to_complete);

          busyImage = Icons.StatusBusy;
          stateImage = Icons.StatusInactive;
        }
        else
        {
          Win32Interop.UnregisterBlockShutdown(this.Handle);

          busyImage = Icons.StatusInactive;
          stateImage = _profilerRunner.Enabled ? Icons.StatusReady : Icons.StatusWaiting;
        }

        buttons = this.StatusBar.Buttons;

        ((IUserInterfaceElement) buttons["_statusBarButtonProgress"]).Image = busyImage;
        ((IUserInterfaceElement) buttons[Resources.MainForm_SchedulerButton]).Image = stateImage;

        // The queue button shows Paused for None and Waiting to start for Wait, and is hidden in
        // any other state.
        switch (_schedulerState)
        {
          case SchedulerState.None:
            ((IUserInterfaceElement) buttons["_statusBarButtonQueue"]).Text = Resources.MainForm_EnableOrDisableScheduler_Paused;
            ((IUserInterfaceElement) buttons["_statusBarButtonQueue"]).Visible = true;
            break;

          case SchedulerState.Wait:
            ((IUserInterfaceElement) buttons["_statusBarButtonQueue"]).Text = Resources.MainForm_EnableOrDisableScheduler_Waiting_to_start;
            ((IUserInterfaceElement) buttons["_statusBarButtonQueue"]).Visible = true;
            break;

          default:
            ((IUserInterfaceElement) buttons["_statusBarButtonQueue"]).Visible = false;
            break;
        }
      }
    }

    private void InitializeScheduler()
    {
      // With the autorun option there is no delayed enable here, so the scheduler keeps the
      // disabled state it was created with.
      if (this.CommandLine.GetBoolean(Resources.MainForm_HandleCommandLine_autorun))
      {
        _schedulerState = SchedulerState.None;
      }
      else
      {
        _schedulerState = SchedulerState.Wait;

        // The continuation uses the UI synchronization context captured here, so
        // StartProfilesAfterDelay runs on the UI thread. This only works because the method is
        // called from OnFormInitialized.
        Task.Factory
          .StartNew(this.ApplyStartupDelay)
          .ContinueWith(this.StartProfilesAfterDelay, System.Threading.Tasks.TaskScheduler.FromCurrentSynchronizationContext());
      }

      this.EnableOrDisableScheduler();
    }

    private void InitializeView()
    {
      // The context menus are looked up by the names stored in resources.
      _notifyIcon.ContextMenuStrip = (ContextMenuStrip) this.ContextMenus[Resources.MainForm_InitializeView_TrayMenu];
      _jobsListView.ContextMenuStrip = (ContextMenuStrip) this.ContextMenus[Resources.MainForm_InitializeView_JobsMenu];
      _jobsListView.View = (View) _appSettings.ViewMode;
      _jobsListView.AddDefaultColumns();
      _categoriesTabStrip.ContextMenuStrip = (ContextMenuStrip) this.ContextMenus[Resources.MainForm_InitializeView_CategoriesMenu];
    }

    private void JobsListView_ItemActivate(object sender, EventArgs e)
    {
      // Activating a list item, for example with a double click or Enter, runs the edit command.
      this.CommandManager[typeof(EditProfileCommand)].Execute(CommandSource.Other);
    }

    private void NotifyIcon_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      if (this.IsMinimizedToTray)
      {
        this.RestoreFromTray();
      }
      else
      {
        this.CollapseToTray();
      }
    }

    private void OnNewDriveDetected(object sender, DriveDetectorEventArgs e)
    {
      SystemLog.RaiseLogEvent(Resources.MainForm_OnNewDriveDetected_Drive_added + e.Drive);

      // Nothing is queued while the scheduler is disabled. Otherwise each profile that may run
      // automatically is queued when its source has LargeDriveSupport and a destination location
      // starts with the drive, ignoring case: if e.Drive is "E:\", the location "e:\Backups"
      // matches.
      if (_profilerRunner.Enabled)
      {
        foreach (Profile job in _profileSet)
        {
          if (_profileSet.CanAutomaticallyRun(job))
          {
            if ((job.Source.Definition.Options & EndPointDefinitionOptions.LargeDriveSupport) != 0)
            {
              if (job.Destination != null)
              {
                if (job.Destination.Locations.Any(p => p.StartsWith(e.Drive, StringComparison.InvariantCultureIgnoreCase)))
                {
                  _profilerRunner.Enqueue(job, QueueReason.DriveDetection);
                }
              }
            }
          }
        }
      }
    }

    private void OpenDefaultProfileSet()
    {
      string fileName;

      ((ICopyToolsApplication) this).SelectedProfiles = new SelectedProfileCollection();

      fileName = ProfileSet.DefaultFileName;

      if (File.Exists(fileName))
      {
        ((IApplication) this).OpenFile(fileName);

        // If opening the existing file leaves no set loaded, an empty set is used instead.
        if (_profileSet == null)
        {
          this.NewFile();
        }
      }
      else
      {
        string directory;

        directory = Path.GetDirectoryName(fileName);

        // The folder for the default file is created so that a later save to it can succeed.
        if (directory != null && !Directory.Exists(directory))
        {
          Directory.CreateDirectory(directory);
        }

        this.NewFile();
      }
    }

    private void OpenLogViewer(object sender, EventArgs e)
    {
      this.CommandManager[typeof(ViewLogCommand)].Execute(CommandSource.Other);
    }

    private void RunShutDownProfiles(ExitMode exitMode)
    {
      // Only one shutdown dialog is ever shown; later calls keep the existing one.
      if (_shutDownForm == null)
      {
        _shutDownForm = new RunShutdownProfilesDialog(exitMode);
        _shutDownForm.Show(this);
      }
    }

    private void SetupDriveDetection()
    {
      _driveDetector = new DriveDetector();
      _driveDetector.DeviceAdded += this.OnNewDriveDetected;
    }

    private void StartProfilesAfterDelay(Task task)
    {
      ProfileSet profileSet = _profileSet;

      // Acts only when a set is loaded and the scheduler is not running. It then enables the
      // scheduler unless the disable command-line option is given.
      if (profileSet != null)
      {
        if (!_profilerRunner.IsRunning)
        {
          _profilerRunner.Enabled = !ServiceManager.Current.CommandLine.GetBoolean(Resources.MainForm_HandleCommandLine_disable);
        }
      }
    }

    private void UpdateTrayIcon()
    {
      Icon trayIcon;
      Icon overlayIcon;
      string text;

      if (this.InvokeRequired)
      {
        this.Invoke(new Action(this.UpdateTrayIcon));
      }
      else
      {
        // The priority is busy, then suspended, then any profile that completed with errors, then
        // the normal icon with no overlay.
        if (this.IsBusy)
        {
          trayIcon = Icons.CopyingTrayIcon;
          overlayIcon = Icons.OverlayBusyIcon;
          text = Resources.MainForm_UpdateTrayIcon_Busy;
        }
        else if (!_profilerRunner.Enabled)
        {
          trayIcon = Icons.SuspendedTrayIcon;
          overlayIcon = Icons.OverlaySuspendedIcon;
          text = Resources.MainForm_UpdateTrayIcon_Suspended;
        }
        else if (_profileSet.Any(p => p.CompletedWithErrors))
        {
          trayIcon = Icons.ErrorsTrayIcon;
          overlayIcon = Icons.OverlayFailedIcon;
          text = Resources.MainForm_UpdateTrayIcon_Errors;
        }
        else
        {
          trayIcon = Icons.TrayIcon;
          overlayIcon = null;
          text = null;
        }

        _notifyIcon.Icon = trayIcon;

        // Windows 7 and later show the state as an overlay on the taskbar button; older systems
        // change the window icon instead.
        if (OS.IsWindows7OrGreater)
        {
          WindowsTaskbar.SetOverlayIcon(this.Handle, overlayIcon != null ? overlayIcon.Handle : IntPtr.Zero, text);
        }
        else
        {
          this.Icon = trayIcon;
        }
      }
    }

    private void UpdateTrayText(ProfileStatusEventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new Action<ProfileStatusEventArgs>(this.UpdateTrayText), e);
      }
      else
      {
        StringBuilder sb;
        string toolTip;

        sb = new StringBuilder();
        sb.Append(this.Application.ProductName);

        // Status and Category updates, or a null argument, show only the product name and clear
        // the window title text.
        if (e != null && e.UpdateMode != StatusUpdateMode.Status && e.UpdateMode != StatusUpdateMode.Category)
        {
          sb.Append(Environment.NewLine);
          sb.Append(e.Profile.Name);
          sb.Append(Environment.NewLine);

          if (e.Percent < 0 || e.Percent > 100)
          {
            sb.Append(Resources.MainForm_UpdateTrayText_Working);
          }
          else
          {
            sb.AppendFormat(Resources.ProfileRunner_InvokeStatusChanged_0, e.Percent);
          }

          if (_appSettings.ShowCopyProgressInWindowTitle)
          {
            StringBuilder title;

            title = StringBuilderCache.Acquire(16);

            // The title is the percent, a separator and the profile name; a cleanup pass shows
            // only the name.
            if (e.UpdateMode != StatusUpdateMode.Cleanup && e.UpdateMode != StatusUpdateMode.Status)
            {
              title.Append(e.Percent);
              title.Append(Resources.ProfileRunner_InvokeStatusChanged__);
            }

            title.Append(e.Profile.Name);

            this.DocumentText = StringBuilderCache.ToStringAndRelease(title);
          }
        }
        else
        {
          this.DocumentText = string.Empty;
        }

        if (!_profilerRunner.Enabled)
        {
          sb.Append(Resources.MainForm_UpdateTrayText__Suspended___);
        }

        // NotifyIcon limits the length of its text, so the tooltip is cut to 63 characters.
        toolTip = StringExtensions.Truncate(sb.ToString(), 63);

        _notifyIcon.Text = toolTip;
      }
    }

    private void UpdateUi()
    {
      bool isBusy;

      // Progress is visible while busy when the setting allows it, Stop while busy, and Stop All
      // only while busy with a non-empty queue.
      isBusy = this.IsBusy;

      ((IAction) this.CommandManager[Resources.MainForm_ProgressCommand]).Visible = isBusy && _appSettings.ShowCopyProgress;
      ((IAction) this.CommandManager[typeof(StopCopyCommand)]).Visible = isBusy;
      ((IAction) this.CommandManager[typeof(StopAllCopiesCommand)]).Visible = isBusy && _profilerRunner.QueueLength > 0;

      // Processes pending messages so the changed toolbar paints before the method returns.
      System.Windows.Forms.Application.DoEvents();
    }

    private void UpgradeProfileSet(ProfileSet profileSet)
    {
      if (profileSet.FileVersion == new Version(1, 0, 0, 0) && _appSettings.UseMultipleThreadsForScanning)
      {
        using (profileSet.LockUpdates())
        {
          foreach (Profile profile in profileSet)
          {
            if ((profile.CopyFlags & CopyFlags.MultiThreadedScanning) == 0)
            {
              profile.CopyFlags |= CopyFlags.MultiThreadedScanning;
            }
          }
        }

        profileSet.Save();
      }
    }

    #endregion

    #region Designer

    /// <summary>
    /// Designer layout. It wires the list's view change and item activation, the balloon click to
    /// the log viewer and the tray double click to the tray toggle. The second split panel starts
    /// collapsed.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
      this._toolStrip = new CommandToolStripContainer();
      this._splitContainer = new Cyotek.Windows.Forms.SplitContainer();
      this._jobsListView = new ProfileListView();
      this._imageListLarge = new ImageList(this.components);
      this._jobImageList = new ImageList(this.components);
      this._imageListSmall = new ImageList(this.components);
      this._categoriesTabStrip = new CategoriesTabStrip();
      this._notifyIcon = new NotifyIcon(this.components);
      this._toolStrip.ContentPanel.SuspendLayout();
      this._toolStrip.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize) this._splitContainer).BeginInit();
      this._splitContainer.Panel1.SuspendLayout();
      this._splitContainer.SuspendLayout();
      this.SuspendLayout();
      //
      // _toolStrip
      //
      this._toolStrip.ContentPanel.Controls.Add(this._splitContainer);
      this._toolStrip.ContentPanel.Size = new System.Drawing.Size(520, 207);
      this._toolStrip.Dock = DockStyle.Fill;
      this._toolStrip.Location = new System.Drawing.Point(0, 24);
      this._toolStrip.Name = "_toolStrip";
      this._toolStrip.Size = new System.Drawing.Size(520, 232);
      this._toolStrip.TabIndex = 9;
      this._toolStrip.Text = Resources.MainForm_ToolStripText;
      //
      // _splitContainer
      //
      this._splitContainer.Dock = DockStyle.Fill;
      this._splitContainer.Location = new System.Drawing.Point(0, 0);
      this._splitContainer.Name = "_splitContainer";
      //
      // _splitContainer.Panel1
      //
      this._splitContainer.Panel1.Controls.Add(this._jobsListView);
      this._splitContainer.Panel1.Controls.Add(this._categoriesTabStrip);
      this._splitContainer.Panel2Collapsed = true;
      this._splitContainer.Size = new System.Drawing.Size(520, 207);
      this._splitContainer.SplitterDistance = 292;
      this._splitContainer.TabIndex = 0;
      //
      // _jobsListView
      //
      this._jobsListView.Dock = DockStyle.Fill;
      this._jobsListView.FullRowSelect = true;
      this._jobsListView.LabelEdit = true;
      this._jobsListView.LargeImageList = this._imageListLarge;
      this._jobsListView.Location = new System.Drawing.Point(0, 25);
      this._jobsListView.Name = "_jobsListView";
      this._jobsListView.ShowFilterBar = true;
      this._jobsListView.Size = new System.Drawing.Size(520, 182);
      this._jobsListView.SmallImageList = this._jobImageList;
      this._jobsListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
      this._jobsListView.StateImageList = this._imageListSmall;
      this._jobsListView.TabIndex = 0;
      this._jobsListView.TileSize = new System.Drawing.Size(400, 100);
      this._jobsListView.UseCompatibleStateImageBehavior = false;
      this._jobsListView.View = View.Details;
      this._jobsListView.ViewChanged += new EventHandler(this.CommandsListView_ViewChanged);
      this._jobsListView.ItemActivate += new EventHandler(this.JobsListView_ItemActivate);
      //
      // _imageListLarge
      //
      this._imageListLarge.ColorDepth = ColorDepth.Depth32Bit;
      this._imageListLarge.ImageSize = new System.Drawing.Size(32, 32);
      this._imageListLarge.TransparentColor = System.Drawing.Color.Transparent;
      //
      // _jobImageList
      //
      this._jobImageList.ColorDepth = ColorDepth.Depth32Bit;
      this._jobImageList.ImageSize = new System.Drawing.Size(16, 16);
      this._jobImageList.TransparentColor = System.Drawing.Color.Transparent;
      //
      // _imageListSmall
      //
      this._imageListSmall.ColorDepth = ColorDepth.Depth32Bit;
      this._imageListSmall.ImageSize = new System.Drawing.Size(16, 16);
      this._imageListSmall.TransparentColor = System.Drawing.Color.Transparent;
      //
      // _categoriesTabStrip
      //
      this._categoriesTabStrip.AllowDrop = true;
      this._categoriesTabStrip.FlipButtons = false;
      this._categoriesTabStrip.Location = new System.Drawing.Point(0, 0);
      this._categoriesTabStrip.Name = "_categoriesTabStrip";
      this._categoriesTabStrip.RenderStyle = ToolStripRenderMode.Custom;
      this._categoriesTabStrip.SelectedTab = null;
      this._categoriesTabStrip.Size = new System.Drawing.Size(520, 25);
      this._categoriesTabStrip.TabIndex = 1;
      this._categoriesTabStrip.Text = Resources.MainForm_CategoriesTabStripText;
      this._categoriesTabStrip.UseVisualStyles = true;
      //
      // _notifyIcon
      //
      this._notifyIcon.Visible = true;
      this._notifyIcon.BalloonTipClicked += new EventHandler(this.OpenLogViewer);
      this._notifyIcon.MouseDoubleClick += new MouseEventHandler(this.NotifyIcon_MouseDoubleClick);
      //
      // MainForm
      //
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.AutoUpdateDocumentText = false;
      this.ClientSize = new System.Drawing.Size(520, 278);
      this.Controls.Add(this._toolStrip);
      this.Icon = (Icon) resources.GetObject("$this.Icon");
      this.MinimizeToTray = true;
      this.Name = "MainForm";
      this.Text = Resources.MainForm_Text;
      this.Controls.SetChildIndex(this._toolStrip, 0);
      this._toolStrip.ContentPanel.ResumeLayout(false);
      this._toolStrip.ResumeLayout(false);
      this._toolStrip.PerformLayout();
      this._splitContainer.Panel1.ResumeLayout(false);
      this._splitContainer.Panel1.PerformLayout();
      ((System.ComponentModel.ISupportInitialize) this._splitContainer).EndInit();
      this._splitContainer.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    #endregion
  }
}
