/*
 * Records usage metrics into the journal from Journal.Current, and each Record method does nothing
 * when that is null. The Record methods fetch a named counter or key list and add keys or type
 * names to it. The KeyList helpers add a name only when their condition holds, so a key list gains
 * entries just for the features in use.
 */
using System;
using System.Collections.Generic;
using Cyotek.Analytics.Client;

namespace Cyotek
{
  internal static class MetricsExtensions
  {
    #region Static Methods

    public static void RecordEvent(string name, string key)
    {
      var context = Journal.Current;

      if (context == null)
      {
        return;
      }

      context.Counter(name).Increment(key);
    }

    public static void RecordTypeEvent(string name, Type type)
    {
      var context = Journal.Current;

      if (context == null)
      {
        return;
      }

      context.Counter(name).Increment(type.FullName);
    }

    /// <summary>
    /// A null counter is ignored, and a null key is counted under the text "null".
    /// </summary>
    public static void IncrementCounter(this Counter counter, string key)
    {
      if (counter != null)
      {
        counter.Increment(key ?? "null");
      }
    }

    public static void RecordTypeNames<T>(string name, IEnumerable<T> values)
    {
      var context = Journal.Current;

      if (context == null)
      {
        return;
      }

      var keyList = context.KeyList(name);

      if (keyList != null)
      {
        foreach (var value in values)
        {
          // Uses each value's runtime type rather than T, so a list typed as a base class records
          // the concrete types.
          keyList.Add(value.GetType().FullName);
        }
      }
    }

    public static void AddIfNotEmpty(this KeyList keyList, string name, string value)
    {
      if (!string.IsNullOrEmpty(value))
      {
        keyList.Add(name);
      }
    }

    public static void AddEnumFlags(this KeyList keyList, string name, Enum value)
    {
      var enumType = value.GetType();

      if (enumType.GetAttribute<FlagsAttribute>() == null)
      {
        keyList.Add($"{name}:{value}");
      }
      else
      {
        // For a flags enum with Read = 1 and Write = 2, the value Read | Write adds name:Read and
        // name:Write; a member equal to zero is always added, since HasFlag is true for it.
        foreach (var item in Enum.GetValues(enumType))
        {
          if (value.HasFlag((Enum)item))
          {
            keyList.Add($"{name}:{item}");
          }
        }
      }
    }

    public static void AddIfAny<T>(this KeyList keyList, string name, ICollection<T> value)
    {
      keyList.AddIf(name, value.Count > 0);
    }

    public static void AddIf(this KeyList keyList, string name, bool value)
    {
      if (value)
      {
        keyList.Add(name);
      }
    }

    public static void AddIfPositive(this KeyList keyList, string name, int value)
    {
      if (value > 0)
      {
        keyList.Add(name);
      }
    }

    #endregion
  }
}
