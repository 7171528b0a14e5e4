/*
 * Raises PropertyChanged and PropertyChanging through a lazily created EventHandlerList keyed by
 * two static objects, and holds back change notices while a lock count is above zero. While
 * locked, OnPropertyChanged only marks an update as pending instead of raising.
 * RaiseDeferredEvents sends one notice with a null name once the count is back to zero. The
 * explicit IObservableObject members expose the count, the pending flag and RaiseDeferredEvents
 * for whatever manages the lock returned by LockUpdates. UpdateAssignment is the setter helper
 * that feeds this path.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Cyotek
{
  /// <summary>
  /// Base for objects that raise PropertyChanged; while updates are locked, changes are held back
  /// and raised once, as a change to all properties, when the last lock is released.
  /// </summary>
  public abstract class PropertyNotificationObject : IObservableObject
  {
    #region Static Fields

    /// <summary>
    /// Used only as keys: each event's handlers are stored in the list under its own object.
    /// </summary>
    private static readonly object _propertyChangedKey = new object();

    private static readonly object _propertyChangingKey = new object();

    #endregion

    #region Fields

    private EventHandlerList _events;

    private bool _isUpdatePending;

    /// <summary>
    /// Above zero while at least one lock is held; in this class it changes only through the
    /// IObservableObject setter.
    /// </summary>
    private int _lockCount;

    #endregion

    #region Events

    public event PropertyChangedEventHandler PropertyChanged
    {
      add { this.Events.AddHandler(_propertyChangedKey, value); }
      remove { this.Events.RemoveHandler(_propertyChangedKey, value); }
    }

    public event PropertyChangingEventHandler PropertyChanging
    {
      add { this.Events.AddHandler(_propertyChangingKey, value); }
      remove { this.Events.RemoveHandler(_propertyChangingKey, value); }
    }

    #endregion

    #region Properties

    public bool IsUpdatingLocked
    {
      get { return _lockCount > 0; }
    }

    protected EventHandlerList Events
    {
      // Created on first access, so an object that never gets a subscriber never allocates the
      // list.
      get { return _events ?? (_events = new EventHandlerList()); }
    }

    #endregion

    #region Methods

    public virtual IDeferredObservable LockUpdates()
    {
      return new ObservableUpdateLock(this);
    }

    protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
      this.OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
    }

    protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      // While locked, nothing is raised; the pending flag records only that some property changed,
      // not which one.
      if (_lockCount == 0)
      {
        (this.Events[_propertyChangedKey] as PropertyChangedEventHandler)?.Invoke(this, e);
      }
      else
      {
        _isUpdatePending = true;
      }
    }

    protected virtual void OnPropertyChanging(PropertyChangingEventArgs e)
    {
      // Changing notices are dropped while locked and are not replayed later.
      if (_lockCount == 0)
      {
        (this.Events[_propertyChangingKey] as PropertyChangingEventHandler)?.Invoke(this, e);
      }
    }

    /// <summary>
    /// Stores value in field and raises PropertyChanged, only when the value differs; returns
    /// whether it did.
    /// </summary>
    protected bool UpdateAssignment<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
    {
      // Uses the default comparer of T, so reference types without their own Equals are compared
      // by reference. Equal values return false and raise nothing; for example, a field of 5 given
      // 5.
      if (EqualityComparer<T>.Default.Equals(field, value))
      {
        return false;
      }

      field = value;
      this.OnPropertyChanged(propertyName);

      return true;
    }

    /// <summary>
    /// As UpdateAssignment, calling changed with the old and new value before PropertyChanged is raised.
    /// </summary>
    protected bool UpdateAssignment<T>(ref T field, T value, string propertyName, System.Action<T, T> changed)
    {
      T oldValue;

      if (EqualityComparer<T>.Default.Equals(field, value))
      {
        return false;
      }

      // Keeps the old value so changed sees both values. changed runs after the field holds the
      // new value and before PropertyChanged is raised.
      oldValue = field;
      field = value;
      changed?.Invoke(oldValue, value);
      this.OnPropertyChanged(propertyName);

      return true;
    }

    #endregion

    #region IObservableObject Interface

    bool IObservableObject.IsUpdatePending
    {
      get { return _isUpdatePending; }
      set { _isUpdatePending = value; }
    }

    int IObservableObject.LockCount
    {
      get { return _lockCount; }
      set { _lockCount = value; }
    }

    void IObservableObject.RaiseDeferredEvents()
    {
      // Does nothing while any lock remains or when no change was held back.
      if (_lockCount == 0 && _isUpdatePending)
      {
        // Cleared first, so a second call raises nothing more.
        _isUpdatePending = false;
        // A null property name is the standard signal that all properties may have changed.
        this.OnPropertyChanged(new PropertyChangedEventArgs(null));
      }
    }

    #endregion
  }
}
