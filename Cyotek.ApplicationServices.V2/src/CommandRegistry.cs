/*
 * Keeps one command instance per registered type, created through ApplicationSupport on first
 * request and cached by the type's full name. A lookup by type returns the cached object.
 * Enumeration and lookup by name walk the registered type handles, so they create any command not
 * made yet.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Registry of the command types found in the packages; each command is created once, on first
  /// request, and then shared.
  /// </summary>
  public class CommandRegistry : ComponentRegistry<ICommand>, ICommandRegistry
  {
    #region Fields

    private readonly IDictionary<string, ICommand> _instances;

    #endregion

    #region Constructors

    public CommandRegistry(IApplication application)
      : base(application, "Commands")
    {
      _instances = new Dictionary<string, ICommand>();
    }

    #endregion

    #region Methods

    public ICommand GetCommand(Type type)
    {
      ICommand result;

      // Keyed by FullName, so every later request for the same type returns the first instance.
      if (!_instances.TryGetValue(type.FullName, out result))
      {
        result = ApplicationSupport.CreateComponent<ICommand>(type, this.Application);
        _instances.Add(type.FullName, result);
      }

      return result;
    }

    public T GetCommand<T>() where T : ICommand
    {
      return (T)this.GetCommand(typeof(T));
    }

    public ICommand GetCommand(string name)
    {
      // Walks the registered types, creating commands as it goes, until one's Name matches
      // ignoring case; it returns null when none does.
      return ((IEnumerable<ICommand>)this).FirstOrDefault(command => string.Equals(command.Name, name, StringComparison.OrdinalIgnoreCase));
    }

    IEnumerator<ICommand> IEnumerable<ICommand>.GetEnumerator()
    {
      // ToList copies the handles first, so the loop runs over a snapshot even if Items changes
      // while commands are created.
      foreach (RuntimeTypeHandle handle in this.Items.ToList())
      {
        yield return this.GetCommand(Type.GetTypeFromHandle(handle));
      }
    }

    #endregion
  }
}
