/*
 * Queues profiles and runs them one at a time on a background thread started by Start. Any thread
 * can add to the locked FIFO queue through Enqueue, the start-up and shut-down calls, or the file
 * watchers built when ProfileSet is assigned. Each addition sets the signal so that Process wakes
 * early. On every pass Process, when enabled, queues waiting profiles and checks end point
 * availability. It then drains the queue through RunProfile and sleeps for the poll interval.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Cyotek.CopyTools
{
  /// <summary>
  /// Runs queued profiles one at a time on a worker thread. While enabled, each poll interval queues
  /// the profiles whose next run is due and those waiting for their end point to come online or go
  /// offline; a profile that runs after another is queued when that one finishes, and profiles that
  /// watch their files are queued when those change.
  /// </summary>
  public class ProfileScheduler : IProfileScheduler
  {
    #region Fields

    /// <summary>
    /// Last seen online state per profile id. Only the worker thread reads or writes it, in
    /// CheckAvailability.
    /// </summary>
    private readonly Dictionary<Guid, bool> _availability;

    /// <summary>
    /// Profiles waiting to run, each with the reason it was queued, in arrival order. Every access
    /// locks on this list.
    /// </summary>
    private readonly List<KeyValuePair<Profile, QueueReason>> _queue;

    private readonly ICopyToolsAppSettings _settings;

    /// <summary>
    /// Auto-reset, so a Set releases one wait of the worker, and several Sets before that wait
    /// count as one.
    /// </summary>
    private readonly AutoResetEvent _signal;

    private readonly List<ProfileFileSystemWatcher> _watchers;

    /// <summary>
    /// Replaced at the start of each run; Cancel acts on the latest one.
    /// </summary>
    private CancellationTokenSource _cancellation;

    private bool _enabled;

    private bool _isBusy;

    private ProfileSet _profileSet;

    /// <summary>
    /// Volatile because Stop sets it from another thread while the worker loop reads it.
    /// </summary>
    private volatile bool _stopping;

    private Thread _thread;

    #endregion

    #region Constructors

    public ProfileScheduler(ICopyToolsAppSettings settings)
    {
      _settings = settings;
      _availability = new Dictionary<Guid, bool>();
      _queue = new List<KeyValuePair<Profile, QueueReason>>();
      _signal = new AutoResetEvent(false);
      _watchers = new List<ProfileFileSystemWatcher>();
      _enabled = true;
    }

    #endregion

    #region Events

    public event EventHandler BusyChanged;

    public event EventHandler EnabledChanged;

    public event EventHandler<ProfileExceptionEventArgs> Exception;

    public event EventHandler<ProfileAvailabilityStateChange> ProfileAvailabilityStateChanged;

    public event EventHandler QueueChanged;

    public event EventHandler<ProfileEventArgs> Run;

    public event EventHandler<ProfileStatusEventArgs> StatusChanged;

    #endregion

    #region Properties

    /// <summary>
    /// Whether due profiles are queued automatically; queued profiles run either way.
    /// </summary>
    public bool Enabled
    {
      get => _enabled;
      set
      {
        if (_enabled != value)
        {
          _enabled = value;
          // Wakes the worker so the new state applies without waiting for the poll interval.
          _signal.Set();
          EnabledChanged?.Invoke(this, EventArgs.Empty);
        }
      }
    }

    public bool IsBusy => _isBusy;

    /// <summary>
    /// Whether the scheduler is started and enabled, so that due profiles are queued.
    /// </summary>
    public bool IsRunning => _enabled && this.IsStarted;

    public ProfileSet ProfileSet
    {
      get => _profileSet;
      set
      {
        _profileSet = value;
        // The watchers are rebuilt for the new set, and the worker is woken to poll it.
        this.AttachWatchers();
        _signal.Set();
      }
    }

    public int QueueLength
    {
      get
      {
        lock (_queue)
        {
          return _queue.Count;
        }
      }
    }

    private bool IsStarted => _thread != null && _thread.IsAlive;

    #endregion

    #region Methods

    /// <summary>
    /// Stops the profile that is running.
    /// </summary>
    public void Cancel()
    {
      _cancellation?.Cancel();
    }

    /// <summary>
    /// Empties the queue, marking the profiles cancelled, and stops the profile that is running.
    /// </summary>
    public void CancelAll()
    {
      lock (_queue)
      {
        foreach (KeyValuePair<Profile, QueueReason> item in _queue)
        {
          item.Key.Status = ProfileStatus.Cancelled;
        }

        _queue.Clear();
      }

      QueueChanged?.Invoke(this, EventArgs.Empty);
      this.Cancel();
    }

    public void Dispose()
    {
      this.Stop();
      this.DetachWatchers();
      _signal.Dispose();
    }

    public void Enqueue(Profile profile, QueueReason reason)
    {
      lock (_queue)
      {
        // A profile already in the queue is not added again, and its first reason is kept.
        if (_queue.Any(item => item.Key == profile))
        {
          return;
        }

        profile.Status = ProfileStatus.Queued;
        _queue.Add(new KeyValuePair<Profile, QueueReason>(profile, reason));
      }

      // Raised after the lock is released, so handlers do not run while holding it.
      QueueChanged?.Invoke(this, EventArgs.Empty);
      _signal.Set();
    }

    public void RunShutDownProfiles()
    {
      this.EnqueueAll(_profileSet?.GetShutdownProfiles(), QueueReason.ShutDown);
    }

    public void RunStartupProfiles()
    {
      this.EnqueueAll(_profileSet?.GetStartupProfiles(), QueueReason.StartUp);
    }

    public void Start()
    {
      if (!this.IsStarted)
      {
        _stopping = false;
        _thread = new Thread(this.Process)
        {
          IsBackground = true,
          Name = nameof(ProfileScheduler),
          Priority = _settings != null && _settings.TaskPriority < ThreadPriority.Normal ? _settings.TaskPriority : ThreadPriority.Normal
        };
        _thread.Start();
      }
    }

    public void Stop()
    {
      // The order matters: the flag ends the loop, cancelling stops the current run, and the
      // signal ends the wait, so Join can return.
      _stopping = true;
      this.Cancel();
      _signal.Set();

      // Joining from the worker itself, as from an event handler, would wait forever.
      if (this.IsStarted && Thread.CurrentThread != _thread)
      {
        _thread.Join();
      }
    }

    private void AttachWatchers()
    {
      this.DetachWatchers();

      if (_profileSet != null)
      {
        foreach (Profile profile in _profileSet.Profiles.Where(p => p.Schedule.Frequency == ScheduleFrequency.WhenFilesChange))
        {
          ProfileFileSystemWatcher watcher;

          watcher = new ProfileFileSystemWatcher(profile, this, _settings);
          watcher.Attach();
          _watchers.Add(watcher);
        }
      }
    }

    private void CheckAvailability(Profile profile)
    {
      EndPointConfiguration endPoint;
      bool online;

      // The destination decides availability, or the source when there is no destination.
      endPoint = profile.Destination ?? profile.Source;

      using (IFileSystem fileSystem = endPoint.Definition.CreateFileSystem(endPoint))
      {
        // Online only when every location of the end point is online.
        online = endPoint.Definition.GetLocations(endPoint).All(fileSystem.IsOnline);
      }

      // The first check of a profile counts as a change. The profile is queued when the new state
      // matches Schedule.Online: with Online true it runs on coming online, and with false it runs
      // on going offline.
      if (!_availability.TryGetValue(profile.Id, out bool previous) || previous != online)
      {
        _availability[profile.Id] = online;
        ProfileAvailabilityStateChanged?.Invoke(this, new ProfileAvailabilityStateChange(profile, online));

        if (online == profile.Schedule.Online && _profileSet.CanAutomaticallyRun(profile))
        {
          this.Enqueue(profile, QueueReason.Scheduled);
        }
      }
    }

    private void DetachWatchers()
    {
      foreach (ProfileFileSystemWatcher watcher in _watchers)
      {
        watcher.Dispose();
      }

      _watchers.Clear();
    }

    private void EnqueueAll(IEnumerable<Profile> profiles, QueueReason reason)
    {
      if (profiles != null)
      {
        foreach (Profile profile in profiles)
        {
          this.Enqueue(profile, reason);
        }
      }
    }

    private void Process()
    {
      while (!_stopping)
      {
        ProfileSet profileSet;
        TimeSpan interval;

        // Read once per pass, because ProfileSet may be replaced by another thread.
        profileSet = _profileSet;

        if (_enabled && profileSet != null)
        {
          this.EnqueueAll(profileSet.GetWaitingProfiles(), QueueReason.Scheduled);

          foreach (Profile profile in profileSet.Profiles.Where(p => p.Schedule.Frequency == ScheduleFrequency.WhenOnline && !p.Schedule.ForceManual).ToArray())
          {
            // An exception while checking one profile is reported, and the remaining profiles are
            // still checked.
            this.ProtectedCall(profile, () => this.CheckAvailability(profile));
          }
        }

        // Drains the queue, including profiles this pass just added. Enabled is not tested here,
        // so queued profiles run even when disabled, but Stop ends the loop between runs.
        while (!_stopping && this.TryDequeue(out KeyValuePair<Profile, QueueReason> item))
        {
          this.RunProfile(item.Key, item.Value);
        }

        // Falls back to 20 seconds when there are no settings or the interval is not positive.
        interval = _settings != null && _settings.PollInterval > TimeSpan.Zero ? _settings.PollInterval : TimeSpan.FromSeconds(20);

        // Returns early when anything sets the signal.
        _signal.WaitOne(interval);
      }
    }

    private void ProtectedCall(Profile profile, Action action)
    {
      try
      {
        action();
      }
      catch (Exception ex)
      {
        // Failures are reported through Exception rather than ending the worker loop.
        Exception?.Invoke(this, new ProfileExceptionEventArgs(ex, profile));
      }
    }

    /// <summary>
    /// Runs one profile, then queues the profiles set to run after it (those asking for a clean run
    /// only if it had no errors).
    /// </summary>
    private void RunProfile(Profile profile, QueueReason reason)
    {
      _cancellation = new CancellationTokenSource();
      // Busy is cleared below even when the run throws, because ProtectedCall catches the
      // exception.
      this.SetBusy(true);

      this.ProtectedCall(profile, () =>
      {
        using (ProfileRunner runner = new ProfileRunner { Profile = profile, Reason = reason, GlobalSettings = _settings })
        {
          runner.Analyzing += (sender, e) => StatusChanged?.Invoke(this, new ProfileStatusEventArgs(profile, StatusUpdateMode.StartAnalyze));
          runner.Copying += (sender, e) => StatusChanged?.Invoke(this, new ProfileStatusEventArgs(profile, StatusUpdateMode.Copy));
          runner.Processed += (sender, e) => StatusChanged?.Invoke(this, new ProfileStatusEventArgs(profile, StatusUpdateMode.FileCopy, e.PercentComplete, e.Operation));
          runner.Copied += (sender, e) => StatusChanged?.Invoke(this, new ProfileStatusEventArgs(profile, StatusUpdateMode.EndCopy, 100));
          runner.Run(_cancellation.Token);
        }
      });

      this.SetBusy(false);
      // Run is raised whatever the outcome.
      Run?.Invoke(this, new ProfileEventArgs(profile));

      // Skipped when the profile was cancelled. ToArray fixes the list of chained profiles before
      // any is enqueued.
      if (_profileSet != null && profile.Status != ProfileStatus.Cancelled)
      {
        this.EnqueueAll(_profileSet.Profiles.Where(p => p.Schedule.Frequency == ScheduleFrequency.AfterProfile && p.Schedule.RunAfter == profile.Id && !(p.Schedule.RunOnlyIfNoErrors && profile.CompletedWithErrors) && _profileSet.CanAutomaticallyRun(p)).ToArray(), QueueReason.Scheduled);
      }
    }

    private void SetBusy(bool value)
    {
      _isBusy = value;
      BusyChanged?.Invoke(this, EventArgs.Empty);
    }

    private bool TryDequeue(out KeyValuePair<Profile, QueueReason> item)
    {
      bool result;

      lock (_queue)
      {
        result = _queue.Count != 0;
        // Takes from the front, so profiles run in the order they were queued.
        item = result ? _queue[0] : default;

        if (result)
        {
          _queue.RemoveAt(0);
        }
      }

      if (result)
      {
        QueueChanged?.Invoke(this, EventArgs.Empty);
      }

      return result;
    }

    #endregion
  }
}
