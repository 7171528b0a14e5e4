using System.ComponentModel;

namespace Cyotek
{
  /// <summary>
  /// Declares a type as being observable notification.
  /// </summary>
  public interface IObservableObject : INotifyPropertyChanged
  {
    #region Properties

    /// <summary>
    /// Gets or sets whether notifications are paused or queued until resumed
    /// </summary>
    bool IsUpdatePending { get; set; }

    /// <summary>
    /// Gets or sets the number of lock requests.
    /// </summary>
    /// <value>
    /// The lock count.
    /// </value>
    int LockCount { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// Prevents notifications being fired until resumed, allowing for multiple property changes before firing each.
    /// </summary>
    /// <returns></returns>
    IDeferredObservable LockUpdates();

    /// <summary>
    /// Raises all deferred event changes.
    /// </summary>
    void RaiseDeferredEvents();

    #endregion
  }
}
