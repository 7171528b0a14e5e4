/*
 * Sets up and feeds a usage journal for the running application: the public Initialize overloads
 * all funnel into one private method that derives company, product code and version from an
 * assembly, starts a SessionJournal and applies the stored enable setting. Later calls record
 * counters, key lists of plugin types and feature flags through Journal.Current, and Save writes
 * the session only when something beyond a single startup count was collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cyotek.Analytics.Client;

namespace Cyotek
{
  public static class Session
  {
    #region Public Methods

    public static void Initialize()
    {
      Initialize(Assembly.GetEntryAssembly());
    }

    public static void Initialize(bool enable, string productCode)
    {
      Initialize(Assembly.GetEntryAssembly(), enable, productCode);
    }

    public static void Initialize(Assembly assembly)
    {
      Initialize(assembly, true, null);
    }

    /// <summary>
    /// Skips saving when there is no journal, no application id or no meaningful data; any
    /// exception from saving is swallowed.
    /// </summary>
    public static void Save()
    {
      Journal journal;

      journal = Journal.Current;

      if (journal != null && !string.IsNullOrEmpty(journal.ApplicationId) && HasCollectedData(journal))
      {
        try
        {
          journal.SaveSession(true, true, false);
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Dereferences Journal.Current without a check, so a journal must already exist when this is
    /// called.
    /// </summary>
    public static void UpdateSettings(bool enabled)
    {
      Journal journal;

      journal = Journal.Current;

      journal.ThrowExceptionIfTransportAgentNotFound = true;
      journal.IsTransportDisabled = false;

      journal.IsEnabled = enabled;
    }

    /// <summary>
    /// A null product code is replaced by the one read from the assembly; a missing product version
    /// falls back to the file version.
    /// </summary>
    private static void Initialize(Assembly assembly, bool enable, string productCode)
    {
      if (assembly == null)
      {
        throw new ArgumentNullException("assembly");
      }

      if (productCode == null)
      {
        productCode = AssemblyHelpers.GetProductCode(assembly);
      }

      var companyName = AssemblyHelpers.GetCompanyName(assembly);
      var productVersion = AssemblyHelpers.GetProductVersion(assembly);
      if (productVersion == null)
      {
        productVersion = AssemblyHelpers.GetFileVersion(assembly);
      }
      var displayVersion = productVersion.ToString();
      var settings = SettingsKey.DefaultSettings;

      new SessionJournal().Initialize(companyName, productCode, displayVersion);

      // The stored EnableJournalling setting, defaulting to true, is applied only when settings
      // exist and the caller asked for journalling.
      if (settings != null && enable)
      {
        UpdateSettings(settings.GetBoolean("EnableJournalling", true));
      }
    }

    public static void IncrementCounter(string key, string name)
    {
      var journal = Journal.Current;

      if (journal == null)
      {
        return;
      }

      journal.Counter(key).Increment(name);
    }

    public static void IncrementCounter(string key, Type type)
    {
      var journal = Journal.Current;

      if (journal == null)
      {
        return;
      }

      journal.Counter(key).Increment(type.FullName);
    }

    /// <summary>
    /// A null key counts under "ApplicationStartup", the same name HasCollectedData inspects.
    /// </summary>
    public static void IncrementDefault(this Counter counter, string key)
    {
      if (counter != null)
      {
        counter.Increment(key ?? "ApplicationStartup");
      }
    }

    /// <summary>
    /// Records the runtime type name of each item, so subclasses show up under their own names;
    /// nothing happens without a journal.
    /// </summary>
    public static void ListPlugins<T>(string key, IEnumerable<T> collection)
    {
      var journal = Journal.Current;
      var list = journal?.KeyList(key);

      if (list != null)
      {
        foreach (var item in collection)
        {
          list.Add(item.GetType().FullName);
        }
      }
    }

    public static void LogFeature(this KeyList context, string name, string value)
    {
      if (!string.IsNullOrEmpty(value))
      {
        context.Add(name);
      }
    }

    /// <summary>
    /// A non-flags value is logged as "name;Member". For a flags enum, every defined member that
    /// HasFlag reports as set is logged separately; a member with value zero always passes HasFlag,
    /// so it is added too.
    /// </summary>
    public static void LogFeature(this KeyList context, string name, Enum mode)
    {
      var enumType = mode.GetType();
      var isFlags = enumType.GetAttribute<FlagsAttribute>() != null;

      if (!isFlags)
      {
        context.Add(name + ";" + mode);
      }
      else
      {
        foreach (var value in Enum.GetValues(enumType))
        {
          var count = mode.HasFlag((Enum) value);

          if (!count)
          {
            continue;
          }

          context.Add(name + ";" + value);
        }
      }
    }

    /// <summary>
    /// Logs the name only for a non-empty collection, through the bool overload.
    /// </summary>
    public static void LogFeature<T>(this KeyList context, string name, ICollection<T> items)
    {
      context.LogFeature(name, items.Count > 0);
    }

    public static void LogFeature(this KeyList context, string name, bool value)
    {
      if (value)
      {
        context.Add(name);
      }
    }

    /// <summary>
    /// Only positive values count as the feature being used; zero and negatives add nothing.
    /// </summary>
    public static void LogFeature(this KeyList context, string name, int value)
    {
      if (value > 0)
      {
        context.Add(name);
      }
    }

    /// <summary>
    /// Any gauge means data exists. With counters but no gauges, the result is true when there is
    /// no "ApplicationStartup" counter or it holds more than one item; a startup counter with
    /// exactly one item gives false even if other counters exist.
    /// </summary>
    private static bool HasCollectedData(IMetricsContext journal)
    {
      Counter startup;
      var result = false;

      if (journal != null)
      {
        if (journal.Gauges.Any())
        {
          result = true;
        }
        else if (journal.Counters.Any())
        {
          result = !journal.TryGetCounter("ApplicationStartup", out startup) || startup.Value.Items.Length > 1;
        }
      }

      return result;
    }

    #endregion


    #region Nested Types

    private sealed class SessionJournal : DesktopJournal
    {
      #region Protected Methods

      /// <summary>
      /// Adds a fixed entry and, when an entry assembly is present, its product component as
      /// "Version", then appends the base class entries after them.
      /// </summary>
      protected override IEnumerable<EnvironmentEntry> GetEnvironmentEntries()
      {
        var environmentEntries = new List<EnvironmentEntry>();

        var entryAssembly = Assembly.GetEntryAssembly();

        environmentEntries.Add(new EnvironmentEntry("EnvironmentName", "EnvironmentValue"));

        if (entryAssembly != null)
        {
          environmentEntries.Add(new EnvironmentEntry("Version", AssemblyHelpers.GetProductComponent(entryAssembly)));
        }

        environmentEntries.AddRange(base.GetEnvironmentEntries());

        return environmentEntries;
      }

      #endregion
    }

    #endregion
  }
}
