using System;
using System.Collections.Generic;
using System.Reflection;

namespace Cyotek
{
  /// <summary>
  /// Provides methods used by plugin implementations.
  /// </summary>
  /// <remarks>
  /// Functions in this class are designed to perform generic tasks. They should probably not be used when managing a specific plugin type; the specific plugin manager should be used instead.
  /// </remarks>
  public static class PluginRuntime
  {
    #region Fields

    /// <summary>
    /// Guards writes only; reads of the dictionary happen outside the lock.
    /// </summary>
    private static readonly object _syncLock;

    /// <summary>
    /// Cache keyed by target type and parameter type handles, so each pair does reflection once.
    /// </summary>
    private static readonly Dictionary<Tuple<RuntimeTypeHandle, RuntimeTypeHandle>, ConstructorInfo> _constructors;

    #endregion

    #region Constructors

    static PluginRuntime()
    {
      _syncLock = new object();
      _constructors = new Dictionary<Tuple<RuntimeTypeHandle, RuntimeTypeHandle>, ConstructorInfo>();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Creates an instance from the TResult type based on the specified constructor parameter.
    /// </summary>
    /// <typeparam name="TResult">The result type.</typeparam>
    /// <typeparam name="TParameter">The type of the constructor parameter..</typeparam>
    /// <param name="parameter">The constructor parameter.</param>
    /// <returns>The constructed instance of <typeparamref cref="TResult"/>.</returns>
    public static TResult Create<TResult, TParameter>(TParameter parameter)
    {
      return Create<TResult, TResult, TParameter>(parameter);
    }

    /// <summary>
    /// Creates an instance from the TType type based on the specified constructor parameter.
    /// </summary>
    /// <typeparam name="TResult">The type expected to be returned.</typeparam>
    /// <typeparam name="TType">The type of the instance to create.</typeparam>
    /// <typeparam name="TParameter">The type of the constructor parameter..</typeparam>
    /// <param name="parameter">The constructor parameter.</param>
    /// <returns>The constructed instance of <typeparamref cref="TResult"/>.</returns>
    public static TResult Create<TResult, TType, TParameter>(TParameter parameter)
    {
      return Create<TResult, TParameter>(typeof(TType), parameter);
    }

    /// <summary>
    /// Creates an instance of the specified type.
    /// </summary>
    /// <param name="type">The type to create.</param>
    /// <param name="parameter">The constructor parameter.</param>
    /// <returns>An instance of the specified type.</returns>
    /// <exception cref="InvalidOperationException">The instance could not be instantiated using the specified parameter type.</exception>
    /// <typeparam name="TResult">The type expected to be returned.</typeparam>
    /// <typeparam name="TParameter">The type of the constructor parameter..</typeparam>
    public static TResult Create<TResult, TParameter>(Type type, TParameter parameter)
    {
      ConstructorInfo constructor;

      // Matches on the declared generic parameter type, not the runtime type of the value; a
      // derived argument still finds only a constructor taking TParameter.
      constructor = GetConstructor(type, typeof(TParameter));

      if (constructor == null)
      {
        throw new InvalidOperationException("Unable to locate constructor for use. The assembly is not a valid plugin or the type is not correctly exported.");
      }

      // The cast throws InvalidCastException if the created instance is not a TResult.
      return (TResult)constructor.Invoke(new object[] { parameter });
    }

    public static ConstructorInfo GetConstructor(Type type, Type parameterType)
    {
      Tuple<RuntimeTypeHandle, RuntimeTypeHandle> key;
      ConstructorInfo constructor;

      key = Tuple.Create(type.TypeHandle, parameterType.TypeHandle);

      if (!_constructors.TryGetValue(key, out constructor))
      {
        lock (_syncLock)
        {
          // Non-public constructors are included, so plugins need not expose them.
          constructor = type.GetConstructor(
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
            null,
            CallingConventions.HasThis,
            new[] { parameterType },
            null);

          // Rechecked inside the lock because another thread may have added the key since
          // TryGetValue.
          if (constructor != null && !_constructors.ContainsKey(key))
          {
            // Failed lookups are not cached, so a missing constructor is searched for again each
            // call.
            _constructors.Add(key, constructor);
          }
        }
      }

      return constructor;
    }

    public static ConstructorInfo GetConstructor<T>(Type parameterType)
    {
      return GetConstructor(typeof(T), parameterType);
    }

    #endregion
  }
}
