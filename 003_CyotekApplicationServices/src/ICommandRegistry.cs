/*
 * A registry of commands that can be enumerated, and looked up by Type, by generic parameter or by
 * name.
 */
using System;
using System.Collections.Generic;

namespace Cyotek.ApplicationServices
{
  public interface ICommandRegistry : IComponentRegistry, IApplicationComponent, IEnumerable<ICommand>
  {
    #region  Methods

    ICommand GetCommand(Type type);

    T GetCommand<T>() where T : ICommand;

    ICommand GetCommand(string name);
    #endregion
  }
}
