/*
 * A named, disposable, visual command that can be validated and executed from a CommandSource,
 * with or without extra arguments.
 */
using System;

namespace Cyotek.ApplicationServices
{
  public interface ICommand : IApplicationComponent, IVisualComponent, IDisposable
  {
    #region  Properties

    string Name { get; set; }

    #endregion

    #region  Methods

    void Execute(CommandSource source);

    void Execute(CommandSource source, params object[] arguments);

    bool Validate();

    #endregion
  }
}
