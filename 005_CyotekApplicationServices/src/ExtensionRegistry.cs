/*
 * Creates an extension instance as each type is inserted and caches it under the type's full name.
 * GetExtension returns the cached instance or builds one on demand. Creation errors are logged and
 * give null, and nothing is cached, so a later lookup tries again.
 */
using System;
using System.Collections.Generic;

namespace Cyotek.ApplicationServices
{
  public class ExtensionRegistry : ComponentRegistry<IExtension>, IExtensionRegistry
  {
    #region Fields

    private volatile IDictionary<string, IExtension> _extensionInstances;

    #endregion

    #region Constructors

    public ExtensionRegistry(IApplication application)
      : base(application, "Extensions")
    {
      _extensionInstances = new Dictionary<string, IExtension>();
    }

    #endregion

    protected ExtensionRegistry()
    {
      _extensionInstances = new Dictionary<string, IExtension>();
    }

    #region Methods

    public T GetExtension<T>()
      where T : IExtension
    {
      // Gives null when creation failed.
      return (T)this.GetExtension(typeof(T));
    }

    public IExtension GetExtension(Type type)
    {
      IExtension result;

      if (!_extensionInstances.TryGetValue(type.FullName, out result))
      {
        result = this.CreateExtension(type.TypeHandle);
      }

      return result;
    }

    /// <summary>
    /// Yields only extensions that were created, not every registered type.
    /// </summary>
    IEnumerator<IExtension> IEnumerable<IExtension>.GetEnumerator()
    {
      foreach (IExtension value in _extensionInstances.Values)
      {
        yield return value;
      }
    }

    /// <summary>
    /// The base insert runs first, so the type stays registered even if creating its instance
    /// fails.
    /// </summary>
    protected override void InsertItem(int index, RuntimeTypeHandle item)
    {
      base.InsertItem(index, item);

      this.CreateExtension(item);
    }

    private IExtension CreateExtension(RuntimeTypeHandle typeHandle)
    {
      Type type;
      IExtension result;

      type = Type.GetTypeFromHandle(typeHandle);
      result = null;

      try
      {
        // An already created extension is neither replaced nor returned; this path then gives
        // null.
        if (!_extensionInstances.ContainsKey(type.FullName))
        {
          result = ApplicationSupport.CreateComponent<IExtension>(type, this.Application);
          _extensionInstances.Add(type.FullName, result);
        }
      }
      catch (Exception ex)
      {
        // Logs the innermost exception's message and the type name, then returns null.
        ApplicationSupport.WriteErrorLog(this.Application, string.Format("Error loading extension: {0}\r\n\r\n{1}", ex.GetBaseException().Message, type.FullName));
      }

      return result;
    }

    #endregion
  }
}
