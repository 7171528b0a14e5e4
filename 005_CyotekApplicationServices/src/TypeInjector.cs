/*
 * A small dependency resolver with three tables: ready instances, contract-to-type mappings and
 * factories, checked in that order. Unregistered concrete types are built directly, with each
 * constructor argument resolved by the same rules. Registering the same contract again replaces
 * the earlier entry in that table. The injector registers itself, so constructors can ask for it.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Cyotek.ApplicationServices
{
  public class TypeInjector
  {
    #region Fields

    private readonly Dictionary<Type, Func<TypeInjector, object>> _factories;

    private readonly Dictionary<Type, object> _implementations;

    private readonly Dictionary<Type, Type> _types;

    #endregion

    #region Constructors

    public TypeInjector()
    {
      _factories = new Dictionary<Type, Func<TypeInjector, object>>();
      _types = new Dictionary<Type, Type>();
      _implementations = new Dictionary<Type, object>();

      this.Register<TypeInjector>(this);
    }

    #endregion

    #region Methods

    public void Register<TContract, TImplementation>()
      where TImplementation : TContract
    {
      // A mapped type is built anew on every Resolve; the result is not cached.
      _types[typeof(TContract)] = typeof(TImplementation);
    }

    public void Register<TContract>(Func<TypeInjector, object> create)
    {
      // The factory runs on every Resolve and receives this injector.
      _factories[typeof(TContract)] = create;
    }

    public void Register<TContract>(TContract implementation)
    {
      _implementations[typeof(TContract)] = implementation;
    }

    /// <summary>
    /// Stores the instance under type rather than TContract, after checking that type is assignable
    /// to TContract.
    /// </summary>
    public void Register<TContract>(Type type, TContract implementation)
    {
      if (!typeof(TContract).IsAssignableFrom(type))
      {
        throw new ArgumentException("Type must implement TContract.", nameof(type));
      }

      _implementations[type] = implementation;
    }

    public T Resolve<T>()
    {
      return (T)this.Resolve(typeof(T));
    }

    public object Resolve(Type type)
    {
      object result;

      // An instance registration wins over a mapping or factory for the same type.
      if (_implementations.TryGetValue(type, out result))
      {
      }
      else if (_types.TryGetValue(type, out Type value))
      {
        result = this.CreateInstance(value);
      }
      else if (_factories.TryGetValue(type, out Func<TypeInjector, object> factory))
      {
        result = factory(this);
      }
      else if (type.IsInterface || type.IsAbstract)
      {
        throw new InvalidOperationException(
          $"Type {type.FullName} has not been registered with the type injector and is either interface or abstract.");
      }
      else
      {
        result = this.CreateInstance(type);
      }

      return result;
    }

    private object CreateInstance(Type type)
    {
      ConstructorInfo constructorInfo;
      ParameterInfo[] parameters;
      object result;

      // Uses the first public constructor that GetConstructors returns; a type with none throws on
      // this index.
      constructorInfo = type.GetConstructors()[0];
      parameters = constructorInfo.GetParameters();

      if (parameters.Length == 0)
      {
        result = Activator.CreateInstance(type);
      }
      else
      {
        object[] args;

        args = new object[parameters.Length];

        for (int i = 0; i < args.Length; i++)
        {
          // Each parameter is resolved by its type, so a constructor taking TypeInjector receives
          // this injector.
          args[i] = this.Resolve(parameters[i].ParameterType);
        }

        result = constructorInfo.Invoke(args);
      }

      return result;
    }
    #endregion
  }
}
