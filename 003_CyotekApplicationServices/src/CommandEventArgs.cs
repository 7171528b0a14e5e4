/*
 * Event data that names a command. The parameterless constructor leaves Command null, and only
 * derived classes can change it afterwards because its setter is protected.
 */
using System;

namespace Cyotek.ApplicationServices
{
  public class CommandEventArgs : EventArgs
  {
    #region Fields

    private ICommand _command;

    #endregion

    #region Constructors

    public CommandEventArgs()
    {
    }

    public CommandEventArgs(ICommand command)
      : this()
    {
      this.Command = command;
    }

    #endregion

    #region Properties

    public ICommand Command
    {
      get { return this._command; }
      protected set { this._command = value; }
    }

    #endregion
  }
}
