/*
 * Exception event data that adds a command and a Type to the exception passed to
 * ExceptionEventArgs. The protected parameterless constructor leaves both null, for derived
 * classes to set through the protected setters.
 */
using System;

namespace Cyotek.ApplicationServices
{
  public class CommandExceptionEventArgs : ExceptionEventArgs
  {
    #region Fields

    private ICommand _command;

    private Type _type;

    #endregion

    #region Constructors

    public CommandExceptionEventArgs(Type type, ICommand command, Exception exception)
      : base(exception)
    {
      this.Type = type;
      this.Command = command;
    }

    protected CommandExceptionEventArgs()
    {
    }

    #endregion

    #region Properties

    public ICommand Command
    {
      get { return this._command; }
      protected set { this._command = value; }
    }

    public Type Type
    {
      get { return this._type; }
      protected set { this._type = value; }
    }

    #endregion
  }
}
