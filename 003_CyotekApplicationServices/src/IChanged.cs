/*
 * Exposes a settable dirty flag together with an event for changes to it.
 */
using System;

namespace Cyotek.ApplicationServices
{
  public interface IChanged
  {
    #region  Events

    event EventHandler IsDirtyChanged;

    #region  Properties

    bool IsDirty { get; set; }

    #endregion

    #endregion
  }
}
