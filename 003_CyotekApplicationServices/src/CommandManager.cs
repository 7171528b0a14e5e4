/*
 * Keeps a registry of command objects indexed two ways, by name and by runtime type handle, and
 * fills it by scanning assemblies through reflection. RegisterAssemblies scans the assembly that
 * defines ICommand and then the entry assembly. RegisterAssembly creates each auto-loadable
 * command type and passes it to Add, which enforces uniqueness and initializes the command.
 * Failures while loading, creating or adding are routed through ExceptionHandler, which raises
 * CommandException and lets subscribers decide whether the error is swallowed or rethrown. Dispose
 * disposes the registered commands and empties both maps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Cyotek.ApplicationServices
{
  public class CommandManager : ICommandManager, IDisposable
  {
    /// <summary>
    /// Name lookup map: each name maps to exactly one command, and Add rejects a second command
    /// whose name is already present.
    /// </summary>
    private readonly Dictionary<string, ICommand> _commandsByName = new Dictionary<string, ICommand>();

    /// <summary>
    /// Type lookup map holding only the first command registered for each concrete type, even when
    /// AllowMultiple lets later instances of that type be added by name.
    /// </summary>
    private readonly Dictionary<RuntimeTypeHandle, ICommand> _commandsByType = new Dictionary<RuntimeTypeHandle, ICommand>();

    /// <summary>
    /// The explicit event accessors store subscribers in these private delegate fields, so the
    /// class can test and invoke them directly.
    /// </summary>
    private EventHandler _assembliesRegisteredEvent;

    private EventHandler<CommandExceptionEventArgs> _commandExceptionEvent;

    #region Events

    public event EventHandler AssembliesRegistered
    {
      add { _assembliesRegisteredEvent = (EventHandler)Delegate.Combine(_assembliesRegisteredEvent, value); }
      remove { _assembliesRegisteredEvent = (EventHandler)Delegate.Remove(_assembliesRegisteredEvent, value); }
    }

    public event EventHandler<CommandExceptionEventArgs> CommandException
    {
      add { _commandExceptionEvent = (EventHandler<CommandExceptionEventArgs>)Delegate.Combine(_commandExceptionEvent, value); }
      remove { _commandExceptionEvent = (EventHandler<CommandExceptionEventArgs>)Delegate.Remove(_commandExceptionEvent, value); }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Non-throwing counterpart to the name indexer.
    /// </summary>
    public bool TryGetValue(string name, out ICommand value)
    {
      return _commandsByName.TryGetValue(name, out value);
    }

    #endregion

    #region ICommandManager Members

    /// <summary>
    /// Throws KeyNotFoundException for an unknown name, unlike the type indexer, which yields null.
    /// </summary>
    public ICommand this[string name] => _commandsByName[name];

    public ICommand this[Type type]
    {
      get
      {
        // Keys are the concrete types of registered commands, so passing a base class or interface
        // returns null.
        _commandsByType.TryGetValue(type.TypeHandle, out ICommand result);
        return result;
      }
    }

    /// <summary>
    /// If validation or initialization throws and a CommandException subscriber marks it handled,
    /// the same command is still returned without having been registered, so the return value does
    /// not show success.
    /// </summary>
    public ICommand Add(ICommand command)
    {
      Type commandType = command.GetType();
      RuntimeTypeHandle commandTypeHandle = commandType.TypeHandle;

      try
      {
        // check that name is unique
        if (_commandsByName.ContainsKey(command.Name))
        {
          throw new CommandException(command, string.Format(RM.GetString("CommandManager_AddTwoCommandsWithSameName"), command.Name, commandType.FullName, _commandsByName[command.Name].GetType().FullName));
        }

        // check that type is unique if user is not allowing multiple copies of the command
        if (_commandsByType.ContainsKey(commandTypeHandle))
        {
          // Inherited attributes are included and only the first one found is read; a second
          // instance of a type is rejected unless that attribute is present and set to true.
          object[] attributes = commandType.GetCustomAttributes(typeof(AllowMultipleAttribute), true);
          if (attributes.Length == 0 || !((AllowMultipleAttribute)attributes[0]).AllowMultiple)
          {
            throw new CommandException(command, string.Format(string.Format(RM.GetString("CommandManager_CommandTypeMustBeUnique"), commandType.FullName), command.Name, commandType.FullName));
          }
        }

        // initialize the command if we own it
        CommandBase commandBase = command as CommandBase;
        if (commandBase != null)
        {
          // Only CommandBase instances that have no service container yet are initialized here,
          // using the current ServiceManager's startup mode and container; other ICommand
          // implementations are not initialized by Add.
          if (commandBase.ServiceContainer == null)
          {
            commandBase.Initialize(ServiceManager.Current.StartupMode, ServiceManager.Current.Container);
          }
        }

        // Both checks and the initialization run before either map is touched, so a rejected or
        // failing command leaves the registry unchanged; the type map keeps its first instance,
        // and later AllowMultiple instances are reachable only by name.
        if (!_commandsByType.ContainsKey(commandTypeHandle))
        {
          _commandsByType.Add(commandTypeHandle, command);
        }

        _commandsByName.Add(command.Name, command);
      }
      catch (Exception ex)
      {
        // The subscribers' verdict decides the outcome; an unhandled exception is rethrown with
        // its original stack.
        if (!this.ExceptionHandler(command.GetType(), command, ex))
        {
          throw;
        }
      }

      return command;
    }

    /// <summary>
    /// Re-initializes every command in the name map, including AllowMultiple duplicates, with the
    /// given mode.
    /// </summary>
    public void InvokeInitialize(StartupMode initializationMode)
    {
      foreach (KeyValuePair<string, ICommand> pair in _commandsByName)
      {
        Initialize(pair.Value, initializationMode);
      }
    }

    public void RegisterAssemblies()
    {
      // The ICommand assembly is scanned first, so its commands claim their names before any
      // entry-assembly command with the same name, which Add then rejects.
      Assembly commandLibraryAssembly = typeof(ICommand).Assembly;

      this.RegisterAssembly(commandLibraryAssembly);
      this.RegisterAssembly(Assembly.GetEntryAssembly());

      // Raised only after both scans finish without an unhandled exception escaping.
      if (_assembliesRegisteredEvent != null)
      {
        _assembliesRegisteredEvent(this, EventArgs.Empty);
      }
    }

    public void RegisterAssembly(Assembly assembly)
    {
      Type[] types;

      ReflectionTypeLoadException loadException;

      // If the handler accepts a load error, the loop below still runs over whatever types array
      // was returned.
      types = TypeExtensions.GetLoadableTypes(assembly, out loadException);
      if (loadException != null)
      {
        // Type and command are null because the failure concerns the whole assembly rather than
        // one command.
        if (!this.ExceptionHandler(null, null, loadException))
        {
          throw loadException;
        }
      }

      foreach (Type type in types)
      {
        // ignore abstract types and types that are not commands
        if (type.IsAbstract || !typeof(ICommand).IsAssignableFrom(type))
        {
          continue;
        }

        // A type qualifies only if it carries an AutoLoadAttribute, inherited ones included, whose
        // AutoLoad is true.
        object[] autoLoad = type.GetCustomAttributes(typeof(AutoLoadAttribute), true);
        if (autoLoad.Length == 0 || !((AutoLoadAttribute)autoLoad[0]).AutoLoad)
        {
          continue;
        }

        ICommand command = null;
        try
        {
          // Needs a public parameterless constructor; if construction fails, the handler receives
          // a null command.
          command = (ICommand)Activator.CreateInstance(type);
          this.Add(command);

          // ReSharper disable once PossibleNullReferenceException
          command.Initialize(ServiceManager.Current.StartupMode, ServiceManager.Current.Container);
        }
        catch (Exception ex)
        {
          // log the exception, and continue with the next command if the user allows us
          if (!this.ExceptionHandler(type, command, ex))
          {
            throw;
          }
        }
      }
    }

    public bool Remove(Type type)
    {
      // Removes by the type's simple Name and then by its handle; the return value reflects only
      // the type map.
      _commandsByName.Remove(type.Name);

      return _commandsByType.Remove(type.TypeHandle);
    }

    public bool Remove(string name)
    {
      // Resolves the name to its command's type and removes through the type overload; an unknown
      // name throws from the indexer.
      return this.Remove(this[name].GetType());
    }

    /// <summary>
    /// Exposes the type map's values, so only the first command of each type is listed.
    /// </summary>
    public ICollection Commands => _commandsByType.Values;

    #endregion

    #region IDisposable Members

    public virtual void Dispose()
    {
      // Disposal walks the type map's commands, then both maps are cleared.
      DisposeItems(_commandsByType.Select(e => e.Value));
      _commandsByName.Clear();
      _commandsByType.Clear();
    }

    #endregion

    #region Protected Members

    /// <summary>
    /// Wraps the failure in event args, notifies subscribers, and returns whatever they set on
    /// ExceptionHandled; true tells the caller to swallow the error and continue.
    /// </summary>
    public virtual bool ExceptionHandler(Type type, ICommand command, Exception ex)
    {
      CommandExceptionEventArgs e = new CommandExceptionEventArgs(type, command, ex);

      this._commandExceptionEvent?.Invoke(this, e);

      return e.ExceptionHandled;
    }

    #endregion

    #region Private Members

    private void DisposeItems(IEnumerable<ICommand> enumerable)
    {
      foreach (ICommand command in enumerable)
      {
        try
        {
          command.Dispose();
        }
        catch
        {
          // failing to dispose a command is not a problem, we'll ignore any errors
        }
      }
    }

    /// <summary>
    /// Takes the caller-supplied mode instead of the ServiceManager's startup mode, but still uses
    /// the current container.
    /// </summary>
    private void Initialize(ICommand command, StartupMode mode)
    {
      command.Initialize(mode, ServiceManager.Current.Container);
    }

    #endregion
  }
}
