/*
 * An entity with a full path that can be set directly or obtained from GetFullPath, plus a
 * FullPathChanged event.
 */
using System;

namespace Cyotek.ApplicationServices
{
  public interface IPathEntity
  {
    #region  Events

    event EventHandler FullPathChanged;
    #endregion

    #region  Properties

    string FullPath { get; set; }
    #endregion

    #region  Methods

    string GetFullPath();
    #endregion
  }
}
