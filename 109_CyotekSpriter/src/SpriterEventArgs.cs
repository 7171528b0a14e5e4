/*
 * Common base for this library's event data; it adds nothing to EventArgs.
 */
using System;

namespace Cyotek.Spriter
{
  public class SpriterEventArgs : EventArgs
  {
    #region Constructors

    public SpriterEventArgs()
    {
    }

    #endregion
  }
}
