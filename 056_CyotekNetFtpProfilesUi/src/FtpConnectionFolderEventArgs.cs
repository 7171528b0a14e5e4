/*
 * Carries an FtpConnectionFolder with an event. Derived classes can use the protected constructor
 * and setter to assign the folder after construction.
 */
using System;

namespace Cyotek.Net.Ftp.Profiles.Ui
{
  /// <summary>
  /// Contains FtpConnectionFolder-specific arguments.
  /// </summary>
  public class FtpConnectionFolderEventArgs : EventArgs
  {
    #region  Fields

    private FtpConnectionFolder _folder;

    #endregion

    #region  Constructors

    public FtpConnectionFolderEventArgs(FtpConnectionFolder folder)
    {
      // Stored as given with no null check, so Folder can be null.
      _folder = folder;
    }

    protected FtpConnectionFolderEventArgs()
    {
    }

    #endregion

    #region  Properties

    public FtpConnectionFolder Folder
    {
      get
      {
        return _folder;
      }
      protected set
      {
        _folder = value;
      }
    }

    #endregion
  }
}
