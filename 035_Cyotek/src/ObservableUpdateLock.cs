/*
 * Counts as one lock on an owner while alive. Construction increments the owner's LockCount,
 * Dispose decrements it and then asks the owner to raise deferred events, and IsUpdatePending
 * passes through to the owner's flag.
 */
using System;

namespace Cyotek
{
  internal sealed class ObservableUpdateLock : IDeferredObservable, IDisposable
  {
    #region Fields

    private readonly IObservableObject _owner;

    #endregion

    #region Constructors

    public ObservableUpdateLock(IObservableObject owner)
    {
      _owner = owner;
      owner.LockCount++;
    }

    #endregion

    #region IDeferredObservable Members

    public void Dispose()
    {
      _owner.LockCount--;
      _owner.RaiseDeferredEvents();
    }

    public bool IsUpdatePending
    {
      get { return _owner.IsUpdatePending; }
      set { _owner.IsUpdatePending = value; }
    }

    #endregion
  }
}
