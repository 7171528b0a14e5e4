/*
 * Event arguments carrying an FTP command and an optional data string; callers see both read-only,
 * while derived classes may reassign them through protected setters.
 */
using System;

namespace Cyotek.Net
{
  public class FtpCommandEventArgs : EventArgs
  {
    #region Fields

    private FtpCommand _command;

    private string _data;

    #endregion Fields

    #region Constructors

    public FtpCommandEventArgs(FtpCommand command)
    {
      this._command = command;
    }

    public FtpCommandEventArgs(FtpCommand command, string data)
      : this(command)
    {
      this._data = data;
    }

    /// <summary>
    /// Leaves the command at its default value and the data null, for a derived class to fill in.
    /// </summary>
    protected FtpCommandEventArgs()
    {

    }

    #endregion Constructors

    #region Properties

    public FtpCommand Command
    {
      get { return this._command; }
      protected set { this._command = value; }
    }

    public string Data
    {
      get { return this._data; }
      protected set { this._data = value; }
    }

    #endregion Properties
  }
}
