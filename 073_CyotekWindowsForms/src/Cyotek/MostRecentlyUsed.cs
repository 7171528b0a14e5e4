/*
 * Keeps a size-capped list of recently used entries and persists it under a named settings subkey,
 * one value per entry, named by its zero-based position. Add runs Validate first, then updates the
 * list, saves when AutoSave is on, can register the path with the shell's recent documents, and
 * raises Changed. Load rebuilds the list from stored values "0", "1" and onward. Save clears the
 * subkey before writing, so stored names match the current order. Event handlers live in a lazily
 * created EventHandlerList.
 */
namespace Cyotek
{
  using System;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Globalization;
  using Cyotek.Win32;

  public class MostRecentlyUsed : IDisposable, IEnumerable<string>
  {
    #region  Static Fields 

    private static readonly object _changedEvent = new object();

    private static readonly object _validateEvent = new object();

    #endregion
    
    #region  Instance Fields 

    /// <summary>
    /// Most recent first when ReorderEntries is on; otherwise kept in order of first addition.
    /// </summary>
    private readonly List<string> _files;

    private readonly string _name;

    private bool _autoSave;

    private bool _disposed;

    private int _maximum;

    private bool _reorderEntries;

    private bool _updateRecentDocuments;

    /// <summary>
    /// Null until the first handler is added; removers and raisers check for null rather than
    /// creating it.
    /// </summary>
    private EventHandlerList _events;

    #endregion

    #region  Destructors 

    ~MostRecentlyUsed()
    {
      this.Dispose(false);
    }

    #endregion

    #region  Constructors 

    public MostRecentlyUsed(string name)
    {
      // The name selects the settings subkey in GetMruKey, so an empty one is rejected as well as
      // null.
      if (string.IsNullOrEmpty(name))
      {
        throw new ArgumentNullException(nameof(name));
      }

      _name = name;
      _autoSave = true;
      _maximum = 10;
      _files = new List<string>(_maximum);
      _reorderEntries = true;
    }

    #endregion

    #region  Events 

    [Category("Property Changed")]
    public event EventHandler Changed
    {
      add
      {
        this.Events.AddHandler(_changedEvent, value);
      }
      remove
      {
        EventHandlerList events = _events;

        events?.RemoveHandler(_changedEvent, value);
      }
    }

    [Category("Action")]
    public event EventHandler<MostRecentlyUsedEventArgs> Validate
    {
      add
      {
        this.Events.AddHandler(_validateEvent, value);
      }
      remove
      {
        EventHandlerList events = _events;

        events?.RemoveHandler(_validateEvent, value);
      }
    }

    #endregion

    #region  Properties 

    [Category("Behavior")]
    [DefaultValue(true)]
    public bool AutoSave
    {
      get
      {
        return _autoSave;
      }
      set
      {
        _autoSave = value;
      }
    }

    [Browsable(false)]
    public int Count
    {
      get
      {
        return _files.Count;
      }
    }

    [Browsable(false)]
    public bool IsDisposed
    {
      get
      {
        return _disposed;
      }
    }

    [Category("Behavior")]
    [DefaultValue(10)]
    public int Maximum
    {
      get
      {
        return _maximum;
      }
      set
      {
        // Lowering this does not trim the list, and Add removes at most one entry per call, so the
        // list shrinks only through Remove, Clear or Load.
        _maximum = value;
      }
    }

    [Category("Behavior")]
    [DefaultValue(true)]
    public bool ReorderEntries
    {
      get
      {
        return _reorderEntries;
      }
      set
      {
        _reorderEntries = value;
      }
    }

    [Category("Behavior")]
    [DefaultValue(false)]
    public bool UpdateRecentDocuments
    {
      get
      {
        return _updateRecentDocuments;
      }
      set
      {
        _updateRecentDocuments = value;
      }
    }

    protected EventHandlerList Events
    {
      get
      {
        if (_events == null)
        {
          _events = new EventHandlerList();
        }

        return _events;
      }
    }

    #endregion

    #region  Indexed Properties 

    [Browsable(false)]
    public string this[int index]
    {
      get
      {
        return _files[index];
      }
    }

    #endregion

    #region  Methods 

    public virtual bool Add(string entry)
    {
      MostRecentlyUsedEventArgs e;

      e = new MostRecentlyUsedEventArgs(entry);

      // Handlers may set Cancel to reject the entry; a cancelled Add changes nothing, saves
      // nothing and raises no Changed.
      this.OnValidate(e);

      if (!e.Cancel)
      {
        int index;

        index = _files.IndexOf(entry);

        // An entry already at position 0 needs no move and no save; the shell and Changed steps
        // below still run.
        if (index != 0)
        {
          if (_reorderEntries)
          {
            // With Maximum 3 and list [a, b, c]: adding b removes it from index 1 and reinserts
            // it, giving [b, a, c]; adding d drops c from the end, giving [d, a, b].
            if (index != -1)
            {
              _files.RemoveAt(index);
            }
            else if (_files.Count >= _maximum)
            {
              _files.RemoveAt(_files.Count - 1);
            }

            _files.Insert(0, entry);
          }
          else if (index == -1)
          {
            if (_files.Count >= _maximum)
            {
              _files.RemoveAt(0);
            }
            _files.Add(entry);
          }

          if (_autoSave)
          {
            this.Save();
          }
        }

        if (_updateRecentDocuments)
        {
          // SHARD_PATHW passes the entry to the shell as a Unicode path.
          NativeMethods.SHAddToRecentDocs(NativeConstants.SHARD.SHARD_PATHW, entry);
        }

        this.OnChanged(EventArgs.Empty);
      }

      return !e.Cancel;
    }

    public virtual void Clear()
    {
      _files.Clear();

      using (SettingsKey key = this.GetMruKey())
      {
        if (key != null)
        {
          try
          {
            // A failure here is swallowed, so the emptied in-memory list and the stored values can
            // differ afterwards.
            key.ClearValues();
          }
          catch (Exception)
          {
            // ignored
          }
        }
      }

      this.OnChanged(EventArgs.Empty);
    }

    public void Dispose()
    {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    public IEnumerator<string> GetEnumerator()
    {
      return _files.GetEnumerator();
    }

    public virtual void Load()
    {
      int i;

      _files.Clear();

      using (SettingsKey key = this.GetMruKey())
      {
        if (key != null)
        {
          // Reading stops at the first empty value, failed read, or after Maximum values, so a gap
          // in the numbering hides every later entry.
          for (i = 0;
               i < _maximum;
               i++)
          {
            string file;

            try
            {
              file = key.GetString(i.ToString(CultureInfo.InvariantCulture));
              if (string.IsNullOrEmpty(file))
              {
                break;
              }

              _files.Add(file);
            }
            catch (Exception)
            {
              break;
            }
          }
        }
      }
    }

    public virtual void Remove(string fileName)
    {
      if (_files.Remove(fileName))
      {
        if (this.AutoSave)
        {
          this.Save();
        }

        this.OnChanged(EventArgs.Empty);
      }
    }

    public void Remove(int index)
    {
      // Resolves the index to its entry and removes by value, so AutoSave and Changed behave as in
      // Remove(string); an out-of-range index throws from the list indexer.
      this.Remove(_files[index]);
    }

    public virtual void Save()
    {
      int i;

      using (SettingsKey key = this.GetMruKey())
      {
        if (key != null)
        {
          try
          {
            // Clearing first removes values left from a longer list, so Load reads no entries past
            // the current count.
            key.ClearValues();

            for (i = 0;
                 i < _files.Count;
                 i++)
            {
              key.SaveSetting(i.ToString(CultureInfo.InvariantCulture), _files[i]);
            }
          }
          catch (Exception)
          {
            // ignored
          }
        }
      }
    }

    public string[] ToArray()
    {
      string[] files = new string[_files.Count];

      _files.CopyTo(files);

      return files;
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      return this.GetEnumerator();
    }

    protected virtual void Dispose(bool disposing)
    {
      // Only records disposal, reported by IsDisposed; overrides can release further resources.
      _disposed = true;
    }

    protected virtual SettingsKey GetMruKey()
    {
      // Each instance's name becomes a subkey of the default settings key, so two instances with
      // the same name share stored entries.
      return SettingsKey.DefaultSettings.GetSubKey(_name);
    }

    protected virtual void OnValidate(MostRecentlyUsedEventArgs e)
    {
      // Reads the field directly so raising an event without subscribers never creates the list.
      EventHandler<MostRecentlyUsedEventArgs> handler = (EventHandler<MostRecentlyUsedEventArgs>)(_events == null ? null : _events[_validateEvent]);

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnChanged(EventArgs e)
    {
      EventHandler handler = (EventHandler)(_events == null ? null : _events[_changedEvent]);

      if (handler != null)
      {
        handler(this, e);
      }
    }

    #endregion
  }
}
