/*
 * Turns a non-primitive object into a string-keyed dictionary of its named values.
 * ConvertToDictionary tries four shapes in order: an existing IDictionary<string, object>, a
 * NameValueCollection, an IDictionary<string, string>, and finally any other object, whose public
 * readable instance properties are read by a generated method. Each generated method is built once
 * per runtime type and kept in a shared static cache guarded by a reader-writer lock, so later
 * calls for the same type reuse it. Null, primitive and string inputs are rejected with
 * exceptions.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Reflection;
using System.Reflection.Emit;
using System.Threading;

namespace Cyotek.Collections
{
  /// <summary>
  /// Converts objects into dictionaries of named values.
  /// </summary>
  internal static class ObjectDictionaryConverter
  {
    #region Fields

    /// <summary>
    /// Maps a type handle to its generated property reader; entries are added but never removed, so
    /// the cache grows with each distinct type converted.
    /// </summary>
    private static readonly IDictionary<RuntimeTypeHandle, Func<object, IDictionary<string, object>>> _anonymousTypeToDictionaryCache = new Dictionary<RuntimeTypeHandle, Func<object, IDictionary<string, object>>>();

    /// <summary>
    /// Guards the cache; only one thread at a time can hold the upgradeable read mode of a
    /// ReaderWriterLockSlim, so lookups through GetDictionaryFromAnonymousFunc run one at a time.
    /// </summary>
    private static readonly ReaderWriterLockSlim _cacheSetLock = new ReaderWriterLockSlim();

    #endregion

    #region Methods

    /// <summary>
    /// Extension form of ConvertToDictionary, giving the same result and the same exceptions.
    /// </summary>
    public static IDictionary<string, object> ToDictionary(this object values)
    {
      return ConvertToDictionary(values);
    }

    /// <summary>
    /// Converts to an IDictionary.
    /// </summary>
    /// <param name="values">The values to convert.</param>
    public static IDictionary<string, object> ConvertToDictionary(object values)
    {
      IDictionary<string, object> dictionary;

      if (values == null)
      {
        throw new ArgumentNullException(nameof(values));
      }

      // String is checked on its own because it is not a primitive type but would otherwise fall
      // through to property reflection.
      if (values.GetType().IsPrimitive || values is string)
      {
        throw new ArgumentException("Primitive values cannot be converted to a dictionary.", nameof(values));
      }

      // A match is returned as the same instance, not a copy, so later changes by the caller
      // affect the input object.
      dictionary = values as IDictionary<string, object>;

      if (dictionary == null)
      {
        dictionary = ToNameValueCollection(values);
      }

      if (dictionary == null)
      {
        dictionary = ToStringDictionary(values);
      }

      if (dictionary == null)
      {
        // Reached by any object that matched none of the dictionary shapes, including anonymous
        // types.
        dictionary = GetDictionaryFromAnonymousFunc(values).Invoke(values);
      }

      return dictionary;
    }

    /// <summary>
    /// Returns null when the input is not an IDictionary&lt;string, string&gt;, which tells
    /// ConvertToDictionary to try the next shape.
    /// </summary>
    private static IDictionary<string, object> ToStringDictionary(object values)
    {
      IDictionary<string, object> dictionary;
      IDictionary<string, string> pairs = values as IDictionary<string, string>;

      if (pairs != null)
      {
        // The copy uses the default case-sensitive key comparer, whatever comparer the source
        // dictionary had.
        dictionary = new Dictionary<string, object>();

        foreach (KeyValuePair<string, string> keyValuePair in pairs)
        {
          dictionary.Add(keyValuePair.Key, keyValuePair.Value);
        }
      }
      else
      {
        dictionary = null;
      }

      return dictionary;
    }

    /// <summary>
    /// Returns null when the input is not a NameValueCollection; otherwise copies each key with its
    /// value.
    /// </summary>
    private static IDictionary<string, object> ToNameValueCollection(object values)
    {
      IDictionary<string, object> dictionary;
      NameValueCollection properties = values as NameValueCollection;

      if (properties != null)
      {
        dictionary = new Dictionary<string, object>();

        foreach (string key in properties)
        {
          // For a key holding several values, the NameValueCollection indexer yields them joined
          // with commas, so they arrive as one string; a null key would make Add throw.
          dictionary.Add(key, properties[key]);
        }
      }
      else
      {
        dictionary = null;
      }

      return dictionary;
    }

    /// <summary>
    /// Emits IL equivalent to creating a Dictionary&lt;string, object&gt;, then for each readable
    /// property calling Add(name, getter result), and returning the dictionary.
    /// </summary>
    private static Func<object, IDictionary<string, object>> CreateAnonymousTypeToDictionaryFunc(Type type)
    {
      DynamicMethod method;
      Type dictionaryType;
      ILGenerator generator;
      MethodInfo addMethod;
      BindingFlags propertyFlags;

      dictionaryType = typeof(Dictionary<string, object>);

      // Passing the target type as owner associates the dynamic method with that type for member
      // access checks.
      method = new DynamicMethod(string.Empty, typeof(IDictionary<string, object>), new[]
                                                                                    {
                                                                                      typeof(object)
                                                                                    }, type);

      generator = method.GetILGenerator();

      // Local 0 holds the dictionary being filled, loaded again before each Add and at the end.
      generator.DeclareLocal(dictionaryType);

      generator.Emit(OpCodes.Newobj, dictionaryType.GetConstructor(Type.EmptyTypes));

      generator.Emit(OpCodes.Stloc_0);

      addMethod = dictionaryType.GetMethod("Add");

      propertyFlags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.FlattenHierarchy;

      foreach (PropertyInfo pi in type.GetProperties(propertyFlags))
      {
        if (pi.CanRead)
        {
          generator.Emit(OpCodes.Ldloc_0);
          generator.Emit(OpCodes.Ldstr, pi.Name);
          generator.Emit(OpCodes.Ldarg_0);
          // The getter is called on the object argument passed in, which must be an instance of
          // the type the method was built for.
          generator.EmitCall(OpCodes.Callvirt, pi.GetGetMethod(), null);

          // Add takes object, so value-type results are boxed first; reference types are passed as
          // they are.
          if (pi.PropertyType.IsValueType)
          {
            generator.Emit(OpCodes.Box, pi.PropertyType);
          }

          generator.EmitCall(OpCodes.Callvirt, addMethod, null);
        }
      }

      generator.Emit(OpCodes.Ldloc_0);
      generator.Emit(OpCodes.Ret);

      return (Func<object, IDictionary<string, object>>)method.CreateDelegate(typeof(Func<object, IDictionary<string, object>>));
    }

    private static Func<object, IDictionary<string, object>> GetDictionaryFromAnonymousFunc(object values)
    {
      // The type handle is the cache key, so each distinct runtime type gets its own generated
      // method.
      RuntimeTypeHandle classType = values.GetType().TypeHandle;

      _cacheSetLock.EnterUpgradeableReadLock();

      try
      {
        Func<object, IDictionary<string, object>> func;

        if (!_anonymousTypeToDictionaryCache.TryGetValue(classType, out func))
        {
          // The write lock is taken only on a miss, leaving cache hits under the upgradeable read
          // lock alone.
          _cacheSetLock.EnterWriteLock();

          try
          {
            // check again as the thread could have been put to sleep
            if (!_anonymousTypeToDictionaryCache.TryGetValue(classType, out func))
            {
              // Building inside the write lock ensures one method is generated and stored per
              // type.
              func = CreateAnonymousTypeToDictionaryFunc(values.GetType());
              _anonymousTypeToDictionaryCache[classType] = func;
            }
          }
          finally
          {
            _cacheSetLock.ExitWriteLock();
          }
        }

        return func;
      }
      finally
      {
        _cacheSetLock.ExitUpgradeableReadLock();
      }
    }

    #endregion
  }
}
