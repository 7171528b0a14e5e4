/*
 * Watches a profile's source folders and queues the profile for a run once file activity settles.
 * Attach expands each source location with the token replacement manager and creates a file system
 * watcher for each folder that exists. Every rename, change, create and delete goes to one
 * handler. That handler filters the path through the profile's inclusion rules, then starts or
 * restarts a one-shot timer. A burst of events therefore gives a single enqueue, once Delay passes
 * with no further qualifying event. Dispose, like a repeated Attach, detaches and disposes the
 * watchers.
 */
using System;
using System.IO;
using System.Threading;
using System.Timers;

namespace Cyotek.CopyTools
{
  public class ProfileFileSystemWatcher : IDisposable
  {
    #region Instance Fields

    private readonly FileInclusionService _filter;

    private readonly object _lockObject = new object();

    private readonly Profile _profile;

    private readonly IProfileScheduler _scheduler;

    private TimeSpan _delay;

    private System.Timers.Timer _timer;

    private FileSystemWatcher[] _watchers;

    #endregion Instance Fields

    #region Constructors

    public ProfileFileSystemWatcher(Profile profile, IProfileScheduler scheduler)
      : this(profile, scheduler, null)
    {
    }

    public ProfileFileSystemWatcher(Profile profile, IProfileScheduler scheduler, ICopyToolsAppSettings settings)
    {
      // The default quiet period is 30 seconds. With events at 0s, 10s and 25s, the timer restarts
      // each time and the profile is queued at 55s.
      _delay = TimeSpan.FromSeconds(30);
      _scheduler = scheduler;
      _filter = new FileInclusionService(profile, settings, Path.DirectorySeparatorChar);
      _profile = profile;
    }

    #endregion Constructors

    #region Properties

    /// <summary>
    /// Delay is read only when the timer is first created. A value set after the first qualifying
    /// event does not change the interval of the existing timer.
    /// </summary>
    public TimeSpan Delay
    {
      get { return _delay; }
      set { _delay = value; }
    }

    #endregion Properties

    #region Methods

    public void Attach()
    {
      TokenServiceManager manager;
      LocationCollection locations;
      int i;

      // Detaching first lets Attach be called again without leaving earlier watchers running.
      this.Detatch();

      manager = TokenReplacementServiceManager.CreateManager();
      locations = _profile.Source.Locations;
      i = 0;

      // The array is indexed like the locations. A location that does not resolve to an existing
      // folder keeps a null slot, which Detatch skips.
      _watchers = new FileSystemWatcher[locations.Count];

      while (i < locations.Count)
      {
        string path;

        // Locations may contain tokens, so the watched path is the profile-specific expansion
        // rather than the raw location text.
        path = manager.Replace(locations[i], _profile);

        if (Directory.Exists(path))
        {
          FileSystemWatcher watcher;

          watcher = new FileSystemWatcher(path);
          watcher.IncludeSubdirectories = _profile.IncludeSubFolders;
          watcher.NotifyFilter = NotifyFilters.DirectoryName | NotifyFilters.FileName | NotifyFilters.LastWrite;
          watcher.Renamed += new RenamedEventHandler(_watcher_Change);
          watcher.Changed += new FileSystemEventHandler(_watcher_Change);
          watcher.Created += new FileSystemEventHandler(_watcher_Change);
          watcher.Deleted += new FileSystemEventHandler(_watcher_Change);
          watcher.EnableRaisingEvents = true;

          _watchers[i] = watcher;
        }

        i++;
      }
    }

    public void Dispose()
    {
      this.Detatch();
    }

    private bool CheckSource(string file)
    {
      // An existing file is tested against the file rules and an existing folder against the
      // folder rules. A path that no longer exists, as after a delete, falls back to the file
      // rules.
      return File.Exists(file) ? _filter.ShouldIncludeSourceFile(file) : Directory.Exists(file) ? _filter.ShouldIncludeSourceDirectory(file) : _filter.ShouldIncludeSourceFile(file);
    }

    private void Detatch()
    {
      FileSystemWatcher[] watchers;

      watchers = _watchers;

      if (watchers != null)
      {
        int i;
        
        i = 0;

        while (i < _watchers.Length)
        {
          FileSystemWatcher watcher;

          watcher = _watchers[i];
          if (watcher != null)
          {
            watcher.EnableRaisingEvents = false;
            watcher.Renamed -= new RenamedEventHandler(this._watcher_Change);
            watcher.Changed -= new FileSystemEventHandler(this._watcher_Change);
            watcher.Created -= new FileSystemEventHandler(this._watcher_Change);
            watcher.Deleted -= new FileSystemEventHandler(this._watcher_Change);
            watcher.Dispose();
          }

          i++;
        }

        _watchers = null;
      }
    }

    /// <summary>
    /// Stops the one-shot timer and queues the profile with the Scheduled reason. The next
    /// qualifying event restarts the same timer object.
    /// </summary>
    private void _timer_Elapsed(object sender, ElapsedEventArgs e)
    {
      _timer.Stop();
      _scheduler.Enqueue(_profile, QueueReason.Scheduled);
    }

    private void _watcher_Change(object sender, FileSystemEventArgs e)
    {
      bool passed;

      // A create event for a path that is now a folder is rejected outright. Any other event goes
      // on to the inclusion rules.
      passed = (e.ChangeType & WatcherChangeTypes.Created) != WatcherChangeTypes.Created || !Directory.Exists(e.FullPath);
      passed = passed && this.CheckSource(e.FullPath);

      if (!passed)
      {
        RenamedEventArgs renameEvents;

        renameEvents = e as RenamedEventArgs;
        // When a rename's new path fails the rules, the old path gets a second check. Renaming an
        // included file to an excluded name therefore still counts as a change.
        if (renameEvents != null)
        {
          passed = this.CheckSource(renameEvents.OldFullPath);
        }
      }
      if (passed)
      {
        SystemLog.RaiseLogEvent($"Watcher event: {e.FullPath} '{_profile.Name}' {e.ChangeType}");

        // Watcher events can arrive on several threads at once. The lock stops them from creating
        // two timers or racing on a restart.
        lock (_lockObject)
        {
          if (_timer == null)
          {
            // With AutoReset off, the timer fires once per quiet period. The timer object is kept
            // and reused by later events.
            _timer = new System.Timers.Timer
            {
              Interval = _delay.TotalMilliseconds,
              Enabled = true,
              AutoReset = false
            };
            _timer.Elapsed += _timer_Elapsed;
            _timer.Start();
          }
          else
          {
            // Stopping and starting again resets the countdown to the full interval, so the
            // enqueue waits for a complete quiet period after the latest event.
            _timer.Stop();
            _timer.Start();
          }
        }
      }
    }
    #endregion Methods
  }
}
