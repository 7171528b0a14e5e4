/*
 * Reads typed values from a SettingsKey and caches each one by name, in a dictionary guarded by a
 * reader/writer lock. Every getter funnels into GetSetting with a loader delegate, and the loader
 * runs only on a cache miss. Writes go through SaveSetting, which updates the cache and the key
 * together and raises PropertyChanged only when the value differs from the cached one. The
 * PropertyChanged subscription list is changed without the lock, through compare-and-swap.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Threading;
using Cyotek.Collections;

namespace Cyotek.ApplicationServices
{
  public class Settings : INotifyPropertyChanged, IDisposable
  {
    #region Fields

    private readonly SettingsKey _settings;

    /// <summary>
    /// The first value read or saved under a name is returned by every later read until ClearCache
    /// runs or a different value is saved.
    /// </summary>
    private readonly IDictionary<string, object> _valueCache;

    private readonly ReaderWriterLockSlim _lock = new ReaderWriterLockSlim();

    /// <summary>
    /// Backing delegate for PropertyChanged, replaced atomically by the add and remove accessors
    /// instead of being guarded by the lock.
    /// </summary>
    private PropertyChangedEventHandler _propertyChanged;

    #endregion

    #region Constructors

    protected Settings(SettingsKey settings)
    {
      this._valueCache = new Dictionary<string, object>();
      this._settings = settings;
    }

    #endregion

    #region Methods

    /// <summary>
    /// After this, the next read of each name calls its loader and goes back to the key.
    /// </summary>
    public void ClearCache()
    {
      this._lock.EnterWriteLock();

      try
      {
        this._valueCache.Clear();
      }
      finally
      {
        this._lock.ExitWriteLock();
      }
    }

    public bool GetBoolean(string name)
    {
      return this.GetBoolean(name, false);
    }

    public bool GetBoolean(string name, bool defaultValue)
    {
      return this.GetSetting(name, () => this._settings.GetBoolean(name, defaultValue));
    }

    public Color GetColor(string name)
    {
      return this.GetColor(name, Color.Empty);
    }

    public Color GetColor(string name, Color defaultValue)
    {
      return this.GetSetting(name, () => this._settings.GetColor(name, defaultValue));
    }

    /// <summary>
    /// Reads through GetString, so the cache holds the raw string rather than the enum; an empty or
    /// unparseable string yields defaultValue.
    /// </summary>
    public T GetEnum<T>(string name, T defaultValue)
    {
      T result;

      if (!EnumExtensions.TryParse(this.GetString(name), out result))
      {
        result = defaultValue;
      }

      return result;
    }

    public float GetFloat(string name)
    {
      return this.GetFloat(name, 0.0F);
    }

    public float GetFloat(string name, float defaultValue)
    {
      return this.GetSetting(name, () => this._settings.GetFloat(name, defaultValue));
    }

    public Font GetFont(string name)
    {
      return this.GetFont(name, SettingsKey.DefaultWindowFont);
    }

    public Font GetFont(string name, Font defaultValue)
    {
      return this.GetSetting(name, () => this._settings.GetFont(name, defaultValue));
    }

    public int GetInt(string name)
    {
      return this.GetInt(name, 0);
    }

    public int GetInt(string name, int defaultValue)
    {
      return this.GetSetting(name, () => this._settings.GetInt32(name, defaultValue));
    }

    public T GetSetting<T>(string key)
    {
      return this.GetSetting(key, default(T));
    }

    public T GetSetting<T>(string key, T defaultValue)
    {
      // Convert.ChangeType throws if the stored object cannot be converted to T; the cache keeps
      // the converted value.
      return this.GetSetting(key, () => (T)Convert.ChangeType(this._settings.GetValue(key, defaultValue), typeof(T)));
    }

    /// <summary>
    /// Cached objects are cast back to T, so reading one name as two types fails: after GetInt("x")
    /// caches 5, GetString("x") throws on the cast from int.
    /// </summary>
    public T GetSetting<T>(string key, Func<T> getValueFunction)
    {
      T result;

      this._lock.EnterUpgradeableReadLock();

      try
      {
        object value;

        if (!this._valueCache.TryGetValue(key, out value))
        {
          // The upgradeable read lock is promoted here, and the key is checked again before the
          // loader runs, so each name is loaded at most once; other readers wait while the loader
          // runs.
          this._lock.EnterWriteLock();

          try
          {
            if (!this._valueCache.TryGetValue(key, out value))
            {
              result = getValueFunction();

              // Add cannot collide because the key was just confirmed absent under the write lock.
              this._valueCache.Add(key, result);
            }
            else
            {
              result = (T)value;
            }
          }
          finally
          {
            this._lock.ExitWriteLock();
          }
        }
        else
        {
          result = (T)value;
        }
      }
      finally
      {
        this._lock.ExitUpgradeableReadLock();
      }

      return result;
    }

    public string GetString(string name)
    {
      return this.GetString(name, string.Empty);
    }

    public string GetString(string name, string defaultValue)
    {
      return this.GetSetting(name, () => this._settings.GetString(name, defaultValue));
    }

    public string[] GetStrings(string name)
    {
      return this.GetStrings(name, EmptyArray<string>.Empty);
    }

    public string[] GetStrings(string name, string[] defaultValue)
    {
      return this.GetSetting(name, () => this._settings.GetStringArray(name, defaultValue));
    }

    public Settings GetSubKey(string name)
    {
      // The new instance wraps the sub-key with its own empty cache and its own subscribers.
      return new Settings(this._settings.GetSubKey(name));
    }

    public T GetValue<T>(string name)
    {
      object value;

      // Reads a public property of the runtime type by name; a missing property makes GetProperty
      // return null, and GetValue then throws.
      value = this.GetType().GetProperty(name).GetValue(this, BindingFlags.Default, null, null, null);

      return (T)value;
    }

    public void SaveSetting(string valueName, Color value)
    {
      // The cache entry for this name becomes the color string, not the Color.
      this.SaveSetting(valueName, ColorHelpers.ToColorString(value));
    }

    public void SaveSetting(string valueName, Font font)
    {
      // Stored as three strings: name, point size in invariant culture (for example "9.75"), and
      // style name such as "Bold".
      this.SaveSetting(valueName, new[]
      {
        font.Name,
        font.SizeInPoints.ToString(System.Globalization.CultureInfo.InvariantCulture),
        font.Style.ToString()
      });
    }

    public void SaveSetting<T>(string valueName, T value)
    {
      this.SaveSetting(valueName, value, () => this._settings.SaveSetting(valueName, value));
    }

    public void SaveSetting<T>(string valueName, T value, Action saveValueFunction)
    {
      bool changed;

      this._lock.EnterWriteLock();

      try
      {
        object current;

        // A name missing from the cache is always written, even if the key already holds the same
        // value; an equal cached value skips both the write and the event.
        if (!this._valueCache.TryGetValue(valueName, out current) || !Equals(current, value))
        {
          // The cache is updated before saving, so if saveValueFunction throws, the cache keeps
          // the new value, the exception propagates and no event is raised.
          this._valueCache[valueName] = value;
          saveValueFunction();
          changed = true;
        }
        else
        {
          changed = false;
        }
      }
      finally
      {
        this._lock.ExitWriteLock();
      }

      if (changed)
      {
        // Raised after the lock is released, so handlers can read settings again without
        // re-entering the write lock.
        this.OnPropertyChanged(new PropertyChangedEventArgs(valueName));
      }
    }

    protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      // The local copy keeps a concurrent removal from emptying the handler between the null test
      // and the call.
      PropertyChangedEventHandler eh = this._propertyChanged;

      if (eh != null)
      {
        eh(this, e);
      }
    }

    #endregion

    #region Interface Implementations

    // ReSharper disable once EventNeverSubscribedTo.Global - used by clients
    public event PropertyChangedEventHandler PropertyChanged
    {
      // ReSharper disable DelegateSubtraction
      add
      {
        PropertyChangedEventHandler original;
        PropertyChangedEventHandler value2 = this._propertyChanged;

        do
        {
          // Retries until no other thread has swapped the delegate between the read and the
          // compare-exchange.
          original = value2;
          PropertyChangedEventHandler value3 = (PropertyChangedEventHandler)Delegate.Combine(original, value);
          value2 = Interlocked.CompareExchange(ref this._propertyChanged, value3, original);
        }
        while (value2 != original);
      }
      remove
      {
        PropertyChangedEventHandler original;
        PropertyChangedEventHandler value2 = this._propertyChanged;

        do
        {
          original = value2;
          PropertyChangedEventHandler value3 = (PropertyChangedEventHandler)Delegate.Remove(original, value);
          value2 = Interlocked.CompareExchange(ref this._propertyChanged, value3, original);
        }
        while (value2 != original);
      }
    }

    #endregion

    #region IDisposable Interface

    public virtual void Dispose()
    {
      // Disposes the wrapped key as well; instances from GetSubKey hold their own key.
      this._settings?.Dispose();

      this._lock?.Dispose();
    }

    #endregion
  }
}
