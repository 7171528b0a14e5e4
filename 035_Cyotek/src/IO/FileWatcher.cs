#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Timers;

#endregion Using Directives

namespace Cyotek.IO
{
  /// <summary>
  /// Monitors a directory for changes to files within it.
  /// 
  /// <para>This differs from <see cref="System.IO.FileSystemWatcher"/> in that rapid renames and
  /// modifications to a file are queued into one event rather than cascaded.</para>
  /// </summary>
  /// <seealso cref="System.Collections.Generic.IEnumerable{T}" />
  /// <seealso cref="System.IDisposable" />
  /// <remarks>The current version of the class does not permit changing paths after the instance has been created. If
  /// you wish to change directories then dispose of this instance and create a new one.</remarks>
  public class FileWatcher : IEnumerable<string>, IDisposable
  {
    #region Protected Types

    /// <summary>
    /// Provides meta information for a queued event.
    /// </summary>
    protected class FileData
    {
      #region Public Properties

      /// <summary>
      /// Gets the change type associated with this event.
      /// </summary>
      /// <value>The change type.</value>
      public FileWatcherChangeType ChangeType { get; set; }

      /// <summary>
      /// Gets the full path associated with this event.
      /// </summary>
      /// <value>The full path.</value>
      public string FullPath { get; set; }

      /// <summary>
      /// Gets the old full path associated with this event.
      /// </summary>
      /// <value>The old full path.</value>
      public string OldFullPath { get; set; }

      #endregion Public Properties
    }

    #endregion Protected Types

    #region Constants

    /// <summary>
    /// This is the default filter of a FileSystemWatcher, which WatchFolder leaves in place. An
    /// entry in _dictionary with any other filter was added by WatchFile.
    /// </summary>
    private const string AllFiles = "*.*";

    /// <summary>
    /// Specifies the default value for the sliding delay time.
    /// <para>The canonical name of this field is <c>DefaultSlidingDelay</c>.</para>
    /// </summary>
    /// <value>A <see cref="double"/> representing the default delay in milliseconds used by sliding
    /// timers. Default value is 100 ms.</value>
    public const double DefaultSlidingDelay = 100;
    #endregion Constants

    #region Fields

    /// <summary>
    /// Holds both folder and file watchers, keyed by the path exactly as passed, ignoring case but
    /// not otherwise normalised. "C:\Data" and "C:\Data\" would be separate entries.
    /// </summary>
    private readonly IDictionary<string, FileSystemWatcher> _dictionary;
    /// <summary>
    /// Serialises queueing from watcher threads with batch processing and with adding or removing
    /// watchers.
    /// </summary>
    private readonly object _lock = new object();
    /// <summary>
    /// One entry per changed path, waiting for the next batch.
    /// </summary>
    private readonly IDictionary<string, FileData> _pendingChanges;
    private readonly Timer _timer;
    private bool _disposed;
    private bool _enabled;
    private EventHandlerList _events;
    private bool _subDirectories;
    private double _timeout;
    #endregion Fields

    #region Events

    /// <summary>
    /// Occurs when the enabled value has changed.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler EnabledChanged
    {
      add { this.Events.AddHandler(_evtEnabledChanged, value); }
      remove { this.Events.RemoveHandler(_evtEnabledChanged, value); }
    }

    /// <summary>
    /// Occurs when a new file event has been raised.
    /// </summary>
    /// <value>The file event.</value>
    [Category("Action")]
    public event EventHandler<FileWatcherEventArgs> FileEvent
    {
      add { this.Events.AddHandler(_evtFileEvent, value); }
      remove { this.Events.RemoveHandler(_evtFileEvent, value); }
    }

    /// <summary>
    /// Occurs when the include sub directories value has changed.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler IncludeSubDirectoriesChanged
    {
      add { this.Events.AddHandler(_evtIncludeSubDirectoriesChanged, value); }
      remove { this.Events.RemoveHandler(_evtIncludeSubDirectoriesChanged, value); }
    }

    /// <summary>
    /// Occurs when queued events have finished raising.
    /// </summary>
    [Category("Action")]
    public event EventHandler ProcessedChanges
    {
      add { this.Events.AddHandler(_evtProcessedChanges, value); }
      remove { this.Events.RemoveHandler(_evtProcessedChanges, value); }
    }

    /// <summary>
    /// Occurs when queued events are about to be processed.
    /// </summary>
    [Category("Action")]
    public event EventHandler ProcessingChanges
    {
      add { this.Events.AddHandler(_evtProcessingChanges, value); }
      remove { this.Events.RemoveHandler(_evtProcessingChanges, value); }
    }

    /// <summary>
    /// Occurs when the sliding delay value has changed.
    /// </summary>
    [Category("Property Changed")]
    public event EventHandler SlidingDelayChanged
    {
      add { this.Events.AddHandler(_evtSlidingDelayChanged, value); }
      remove { this.Events.RemoveHandler(_evtSlidingDelayChanged, value); }
    }

    /// <summary>
    /// Each object serves only as a unique key into the EventHandlerList.
    /// </summary>
    private static readonly object _evtEnabledChanged = new object();

    private static readonly object _evtFileEvent = new object();
    private static readonly object _evtIncludeSubDirectoriesChanged = new object();
    private static readonly object _evtProcessedChanges = new object();
    private static readonly object _evtProcessingChanges = new object();
    private static readonly object _evtSlidingDelayChanged = new object();

    #endregion Events

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="FileWatcher"/> class.
    /// </summary>
    public FileWatcher()
    {
      _dictionary = new Dictionary<string, FileSystemWatcher>(StringComparer.OrdinalIgnoreCase);
      _pendingChanges = new Dictionary<string, FileData>(StringComparer.OrdinalIgnoreCase);
      // The timer runs from construction and repeats. Ticks with nothing queued do nothing,
      // because ProcessPendingChanges first checks HasPendingChanges.
      _timer = new Timer
                 {
                   AutoReset = true,
                   Enabled = true,
                   Interval = DefaultSlidingDelay
                 };

      _timer.Elapsed += this.OnTimerElapsed;
      _timeout = DefaultSlidingDelay;
      _enabled = true;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="FileWatcher"/> class.
    /// </summary>
    /// <param name="folders">The folders.</param>
    public FileWatcher(IEnumerable<string> folders)
      : this()
    {
      // A null sequence or an invalid folder throws, and construction fails.
      foreach (string folder in folders)
      {
        this.WatchFolder(folder);
      }
    }

    /// <summary>
    /// Finalizes an instance of the <see cref="FileWatcher"/> class, releasing resources before an instance
    /// of this class is reclaimed by garbage collection.
    /// </summary>
    ~FileWatcher()
    {
      this.Dispose(false);
    }

    #endregion Constructors

    #region Public Properties

    /// <summary>
    /// Gets the number of directories currently being watched.
    /// </summary>
    /// <value>The number of watched directories.</value>
    public int Count
    {
      // Counts file entries as well as folders.
      get { return _dictionary.Count; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this <see cref="FileWatcher" /> is enabled.
    /// </summary>
    /// <value><c>true</c> if enabled; otherwise, <c>false</c>.</value>
    public bool Enabled
    {
      get { return _enabled; }
      set
      {
        if (_enabled != value)
        {
          // Only the watchers are switched here; the timer is not touched, and OnTimerElapsed
          // checks _enabled instead.
          _enabled = value;

          // update all watchers
          foreach (FileSystemWatcher watcher in _dictionary.Values)
          {
            watcher.EnableRaisingEvents = _enabled;
          }

          this.OnEnabledChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether there are pending changes.
    /// </summary>
    /// <value><c>true</c> if there are pending changes; otherwise, <c>false</c>.</value>
    public bool HasPendingChanges
    {
      get { return _pendingChanges.Count > 0; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether subdirectories are watching.
    /// </summary>
    /// <value>
    /// <c>true</c> if watching sub directories; otherwise, <c>false</c>.
    /// </value>
    public virtual bool IncludeSubDirectories
    {
      get { return _subDirectories; }
      set
      {
        if (_subDirectories != value)
        {
          _subDirectories = value;

          foreach (FileSystemWatcher watcher in _dictionary.Values)
          {
            // A folder watcher keeps the "*.*" filter, while a file watcher's filter is its file
            // name, so only folder watchers follow this setting.
            if (string.Equals(watcher.Filter, AllFiles))
            {
              watcher.IncludeSubdirectories = _subDirectories;
            }
          }

          this.OnIncludeSubDirectoriesChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether this instance is disposed.
    /// </summary>
    /// <value><c>true</c> if this instance is disposed; otherwise, <c>false</c>.</value>
    public bool IsDisposed
    {
      get { return _disposed; }
    }

    /// <summary>
    /// Gets or sets the delay in milliseconds between sending events.
    /// </summary>
    /// <value>The sliding delay.</value>
    /// <seealso cref="DefaultSlidingDelay"/>
    [DefaultValue(DefaultSlidingDelay)]
    public double SlidingDelay
    {
      get { return _timeout; }
      set
      {
        // Compared with an epsilon so that reassigning the same delay neither touches the timer
        // nor raises SlidingDelayChanged.
        if (Math.Abs(this.SlidingDelay - value) > Double.Epsilon)
        {
          _timeout = value;
          // Timer.Interval must be greater than zero. Setting it on a running timer also restarts
          // the current countdown.
          _timer.Interval = this.SlidingDelay;

          this.OnSlidingDelayChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Gets or sets the object used to marshal event handler calls issued when an event is handled.
    /// </summary>
    /// <value>The synchronizing object.</value>
    public ISynchronizeInvoke SynchronizingObject
    {
      // Timer ticks, and with them FileEvent, ProcessingChanges and ProcessedChanges, are
      // marshalled through this object. The watcher callbacks that queue changes are not, so
      // QueueEvent runs on the watchers' own threads.
      get { return _timer.SynchronizingObject; }
      set { _timer.SynchronizingObject = value; }
    }

    protected IDictionary<string, FileSystemWatcher> Dictionary
    {
      get { return _dictionary; }
    }

    protected EventHandlerList Events
    {
      // Created on the first subscription.
      get { return _events ?? (_events = new EventHandlerList()); }
    }

    protected IDictionary<string, FileData> PendingChanges
    {
      get { return _pendingChanges; }
    }

    protected Timer Timer
    {
      get { return _timer; }
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Stops watching all folders currently being watched.
    /// </summary>
    /// <remarks>This method does not raise any events.</remarks>
    public void Clear()
    {
      // Keys are copied first because UnwatchFolder removes entries, and changing the dictionary
      // during enumeration would throw.
      string[] folders = this.GetFolderArray();

      for (int i = 0; i < folders.Length; i++)
      {
        this.UnwatchFolder(folders[i]);
      }
    }

    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "_watcher", Justification = "Disposed in Clear call above")]
    public void Dispose()
    {
      this.Dispose(true);

      GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Returns an enumerator that iterates through the collection.
    /// </summary>
    /// <returns>A <see cref="T:System.Collections.Generic.IEnumerator`1" /> that can be used to iterate through the collection.</returns>
    public IEnumerator<string> GetEnumerator()
    {
      // Yields both file and folder keys; the collection must not change during enumeration.
      return _dictionary.Keys.GetEnumerator();
    }


    /// <summary>
    /// Determines if the specified file is being watched.
    /// </summary>
    /// <param name="path">The path of the file to check.</param>
    /// <returns><c>true</c> if the specified file is watching; otherwise, <c>false</c>.</returns>
    /// <exception cref="System.ArgumentNullException">
    /// <paramref name="path" /> is <c>null</c>.
    /// </exception>
    public bool IsWatchingFile(string path)
    {
      FileSystemWatcher watcher;

      if (path == null)
      {
        throw new ArgumentNullException("path");
      }

      _dictionary.TryGetValue(path, out watcher);

      // Files and folders share one dictionary, so the filter is what tells a file entry from a
      // folder entry.
      return watcher != null && watcher.Filter != AllFiles;
    }

    /// <summary>
    /// Determines if the specified folder is being watched.
    /// </summary>
    /// <param name="path">The folder to check.</param>
    /// <returns><c>true</c> if the specified folder is watching; otherwise, <c>false</c>.</returns>
    /// <exception cref="System.ArgumentNullException">
    /// <paramref name="path" /> is <c>null</c>.
    /// </exception>
    public bool IsWatchingFolder(string path)
    {
      FileSystemWatcher watcher;

      if (path == null)
      {
        throw new ArgumentNullException("path");
      }

      _dictionary.TryGetValue(path, out watcher);

      return watcher != null && watcher.Filter == AllFiles;
    }

    /// <summary>
    /// Indicates that changes to a directory should no longer be reported.
    /// </summary>
    /// <param name="folder">The directory to stop watching.</param>
    /// <remarks>This method does not raise any events.</remarks>
    [SuppressMessage("Microsoft.Usage", "CA2213:DisposableFieldsShouldBeDisposed", MessageId = "watcher", Justification = "Disposed")]
    public void UnwatchFolder(string folder)
    {
      FileSystemWatcher watcher;

      // File entries are removed here too, since WatchFile keys them by file path. TryGetValue
      // throws for a null folder.
      if (_dictionary.TryGetValue(folder, out watcher))
      {
        lock (_lock)
        {
          // Raising is turned off first so no new events arrive while the handlers are removed and
          // the watcher is disposed.
          watcher.EnableRaisingEvents = false;
          watcher.Changed -= this.OnWatcherChange;
          watcher.Created -= this.OnWatcherCreated;
          watcher.Deleted -= this.OnWatcherDeleted;
          watcher.Renamed -= this.OnWatcherRenamed;
          watcher.Dispose();

          _dictionary.Remove(folder);
        }
      }
    }

    /// <summary>
    /// Watches the changes of the specified file.
    /// </summary>
    /// <param name="path">The full path to a file to watch.</param>
    /// <exception cref="System.IO.DirectoryNotFoundException">Unable to locate containing directory.</exception>
    /// <exception cref="System.ArgumentNullException"><c>path</c> is <c>null</c> or an empty string, or has no containing directory.</exception>
    public void WatchFile(string path)
    {
      if (string.IsNullOrEmpty(path))
        throw new ArgumentNullException("path");

      string folder = Path.GetDirectoryName(path);

      // A bare file name such as "notes.txt" gives an empty folder, and a root path gives null;
      // both are rejected.
      if (string.IsNullOrEmpty(folder))
        throw new ArgumentNullException("path");

      if (!Directory.Exists(folder))
        throw new DirectoryNotFoundException(string.Format("Unable to locate containing directory '{0}'.", folder));

      if (!_dictionary.ContainsKey(path))
      {
        lock (_lock)
        {
          FileSystemWatcher watcher = new FileSystemWatcher(folder);

          watcher.Changed += this.OnWatcherChange;
          watcher.Created += this.OnWatcherCreated;
          watcher.Deleted += this.OnWatcherDeleted;
          watcher.Renamed += this.OnWatcherRenamed;
          // Watches the containing folder but raises events only for this file name; the entry
          // itself is keyed by the full file path.
          watcher.Filter = Path.GetFileName(path);
          // Handlers are attached before raising is switched on, so no early event is missed.
          watcher.EnableRaisingEvents = _enabled;

          // Checked again under the lock, since another thread may have added the same path after
          // the first check and Add throws on a duplicate key.
          if (!_dictionary.ContainsKey(path))
          {
            _dictionary.Add(path, watcher);
          }
        }
      }
    }

    /// <summary>
    /// Watches the changes of the specified directory.
    /// </summary>
    /// <param name="folder">The directory to watch.</param>
    /// <exception cref="System.IO.DirectoryNotFoundException">The folder was not found.</exception>
    /// <exception cref="System.ArgumentNullException"><c>folder</c> is <c>null</c> or an empty string.</exception>
    public void WatchFolder(string folder)
    {
      if (string.IsNullOrEmpty(folder))
        throw new ArgumentNullException("folder");

      if (!Directory.Exists(folder))
        throw new DirectoryNotFoundException(string.Format("The folder {0} was not found.", folder));

      if (!_dictionary.ContainsKey(folder))
      {
        lock (_lock)
        {
          FileSystemWatcher watcher = new FileSystemWatcher(folder);
          watcher.Changed += this.OnWatcherChange;
          watcher.Created += this.OnWatcherCreated;
          watcher.Deleted += this.OnWatcherDeleted;
          watcher.Renamed += this.OnWatcherRenamed;
          watcher.IncludeSubdirectories = _subDirectories;
          watcher.EnableRaisingEvents = _enabled;

          if (!_dictionary.ContainsKey(folder))
          {
            _dictionary.Add(folder, watcher);
          }
        }
      }
    }

    #endregion Public Methods

    #region Protected Methods

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected virtual void Dispose(bool disposing)
    {
      if (!_disposed)
      {
        // The finalizer passes false, so watchers are only unhooked and disposed through
        // Dispose(). The flag still stops later timer ticks from processing.
        if (disposing)
        {
          this.Clear();
        }

        _disposed = true;
      }
    }

    /// <summary>
    /// Raises the <see cref="EnabledChanged"/> event.
    /// </summary>
    /// <param name="e"><see cref="System.EventArgs"/> instance containing the event data.</param>
    protected virtual void OnEnabledChanged(EventArgs e)
    {
      EventHandler handler;

      // _events is read directly so that raising an event never creates the handler list just to
      // find it empty.
      if (_events != null)
      {
        handler = (EventHandler)_events[_evtEnabledChanged];
        handler?.Invoke(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="FileEvent"/> event.
    /// </summary>
    /// <param name="e"><see cref="FileWatcherEventArgs"/> instance containing the event data.</param>
    protected virtual void OnFileEvent(FileWatcherEventArgs e)
    {
      EventHandler<FileWatcherEventArgs> handler;

      if (_events != null)
      {
        handler = (EventHandler<FileWatcherEventArgs>)_events[_evtFileEvent];
        handler?.Invoke(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="IncludeSubDirectoriesChanged"/> event.
    /// </summary>
    /// <param name="e"><see cref="System.EventArgs"/> instance containing the event data.</param>
    protected virtual void OnIncludeSubDirectoriesChanged(EventArgs e)
    {
      EventHandler handler;

      if (_events != null)
      {
        handler = (EventHandler)_events[_evtIncludeSubDirectoriesChanged];
        handler?.Invoke(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="ProcessedChanges"/> event.
    /// </summary>
    /// <param name="e"><see cref="System.EventArgs"/> instance containing the event data.</param>
    protected virtual void OnProcessedChanges(EventArgs e)
    {
      EventHandler handler;

      if (_events != null)
      {
        handler = (EventHandler)_events[_evtProcessedChanges];
        handler?.Invoke(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="ProcessingChanges"/> event.
    /// </summary>
    /// <param name="e"><see cref="System.EventArgs"/> instance containing the event data.</param>
    protected virtual void OnProcessingChanges(EventArgs e)
    {
      EventHandler handler;

      if (_events != null)
      {
        handler = (EventHandler)_events[_evtProcessingChanges];
        handler?.Invoke(this, e);
      }
    }

    /// <summary>
    /// Raises the <see cref="SlidingDelayChanged"/> event.
    /// </summary>
    /// <param name="e"><see cref="System.EventArgs"/> instance containing the event data.</param>
    protected virtual void OnSlidingDelayChanged(EventArgs e)
    {
      EventHandler handler;

      if (_events != null)
      {
        handler = (EventHandler)_events[_evtSlidingDelayChanged];
        handler?.Invoke(this, e);
      }
    }

    /// <summary>
    /// Processes the pending changes, raising any events.
    /// </summary>
    [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "By design")]
    protected void ProcessPendingChanges()
    {
      // Read without the lock as a quick exit when nothing is queued.
      if (this.HasPendingChanges)
      {
        // Handlers run while the lock is held, so watcher threads calling QueueEvent block until
        // the whole batch has been raised, including ProcessingChanges and ProcessedChanges.
        lock (_lock)
        {
          this.OnProcessingChanges(EventArgs.Empty);

          try
          {
            // The timer stays stopped after a batch unless entries remain; the next QueueEvent
            // starts it again.
            _timer.Stop();

            // The keys are copied first because removing entries from the dictionary while
            // enumerating it would throw.
            string[] paths = this.GetPathsArray();

            foreach (string path in paths)
            {
              FileData data = _pendingChanges[path];
              _pendingChanges.Remove(path);

              this.OnFileEvent(new FileWatcherEventArgs(data.OldFullPath, data.FullPath, data.ChangeType));
            }
          }
          finally
          {
            // Entries can remain here only if a FileEvent handler threw or queued a change on this
            // same thread, because the lock keeps other threads out. They are retried on a later
            // tick, but only while enabled.
            if (this.HasPendingChanges && _enabled)
            {
              _timer.Start();
            }

            this.OnProcessedChanges(EventArgs.Empty);
          }
        }
      }
    }

    /// <summary>
    /// Adds the specified event to the change list.
    /// </summary>
    /// <param name="path">The relative path to the affected file.</param>
    /// <param name="changeType">Type of the change.</param>
    /// <param name="oldPath">The previous path before a rename event.</param>
    protected void QueueEvent(string path, FileWatcherChangeType changeType, string oldPath)
    {
      lock (_lock)
      {
        FileData data;

        // Entries are keyed by the path after the change, ignoring case, so repeated events for
        // one file collapse into one entry. The first event's FullPath and OldFullPath are kept,
        // and later change types are only OR'd into ChangeType, so a later rename's old path is
        // not recorded.
        if (!_pendingChanges.TryGetValue(path, out data))
        {
          data = new FileData
                   {
                     FullPath = path,
                     ChangeType = changeType,
                     OldFullPath = oldPath,
                   };

          _pendingChanges.Add(path, data);
        }
        else if ((data.ChangeType & changeType) == 0)
        {
          data.ChangeType |= changeType;
        }
        // Stopping and starting again resets the countdown, so a batch is raised only once no new
        // change has arrived for SlidingDelay ms. With the default 100 ms, changes at 0, 60 and
        // 130 ms are delivered together at about 230 ms.
        _timer.Stop();
        _timer.Start();
      }
    }

    #endregion Protected Methods

    #region Private Methods

    private string[] GetFolderArray()
    {
      string[] files = new string[_dictionary.Count];

      _dictionary.Keys.CopyTo(files, 0);

      return files;
    }

    private string[] GetPathsArray()
    {
      string[] files = new string[_pendingChanges.Count];

      _pendingChanges.Keys.CopyTo(files, 0);

      return files;
    }

    private void OnTimerElapsed(object sender, ElapsedEventArgs e)
    {
      // Ticks after disposal or while disabled are ignored. Queued changes are held rather than
      // dropped and go out on a later tick once Enabled is true again.
      if (!_disposed && _enabled)
      {
        this.ProcessPendingChanges();
      }
    }

    private void OnWatcherChange(object sender, FileSystemEventArgs e)
    {
      // The FileSystemWatcher change type is cast directly, so its numeric flag value is passed
      // through unchanged.
      this.QueueEvent(e.FullPath, (FileWatcherChangeType)e.ChangeType, null);
    }

    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "IDisposable issue")]
    private void OnWatcherCreated(object sender, FileSystemEventArgs e)
    {
      this.QueueEvent(e.FullPath, (FileWatcherChangeType)e.ChangeType, null);
    }

    private void OnWatcherDeleted(object sender, FileSystemEventArgs e)
    {
      this.QueueEvent(e.FullPath, (FileWatcherChangeType)e.ChangeType, null);
    }

    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "0", Justification = "IDisposable issue")]
    private void OnWatcherRenamed(object sender, RenamedEventArgs e)
    {
      // A rename is keyed by the new path, and the old path is kept for the raised event.
      this.QueueEvent(e.FullPath, (FileWatcherChangeType)e.ChangeType, e.OldFullPath);
    }

    #endregion Private Methods

    #region Explicit Interfaces

    IEnumerator IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    #endregion Explicit Interfaces
  }
}
