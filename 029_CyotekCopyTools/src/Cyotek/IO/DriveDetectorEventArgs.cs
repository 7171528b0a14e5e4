/*
 * Carries the drive letter for a detector event. The public constructor fixes the drive, since its
 * setter is protected, while any handler can set HookQueryRemove.
 */
using System;

namespace Cyotek.IO
{
  public class DriveDetectorEventArgs : EventArgs
  {
    #region Fields

    private string _drive;

    private bool _hookQueryRemove;

    #endregion

    #region Constructors

    public DriveDetectorEventArgs(string drive)
      : this()
    {
      this.Drive = drive;
    }

    /// <summary>
    /// Lets derived classes start without a drive and assign Drive through the protected setter.
    /// </summary>
    protected DriveDetectorEventArgs()
    {
    }

    #endregion

    #region Properties

    public string Drive
    {
      get
      {
        return this._drive;
      }
      protected set
      {
        this._drive = value;
      }
    }

    public bool HookQueryRemove
    {
      get
      {
        return this._hookQueryRemove;
      }
      set
      {
        this._hookQueryRemove = value;
      }
    }

    #endregion
  }
}
