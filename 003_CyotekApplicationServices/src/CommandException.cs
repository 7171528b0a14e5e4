/*
 * Service exception that can carry the command involved. Constructors that take no command leave
 * Command null, and the constructor that takes only a command calls the base parameterless
 * constructor. The command is not added to the message text, so handlers must read Command
 * themselves.
 */
using System;

namespace Cyotek.ApplicationServices
{
  [Serializable]
  public class CommandException : ServiceException
  {
    #region Fields

    private ICommand _command;

    #endregion

    #region Constructors

    public CommandException()
    {
    }

    public CommandException(string message)
      : base(message)
    {
    }

    public CommandException(ICommand command)
    {
      this.Command = command;
    }

    public CommandException(string message, Exception innerException)
      : base(message, innerException)
    {
    }

    public CommandException(ICommand command, string message)
      : base(message)
    {
      this.Command = command;
    }

    public CommandException(ICommand command, string message, Exception innerException)
      : base(message, innerException)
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
