using System;

namespace Cyotek
{
  /// <summary>
  /// Represents a type that can send deferred observable updates.
  /// </summary>
  public interface IDeferredObservable : IDisposable
  {
    #region Properties

    /// <summary>
    /// Gets or sets whether property changed notifications are pending until resumed.
    /// </summary>
    bool IsUpdatePending { get; set; }

    #endregion
  }
}
