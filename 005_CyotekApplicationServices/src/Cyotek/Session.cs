/*
 * Wraps an analytics journal for a desktop application. Initialization reads the company, product
 * code and version from an assembly, starts a journal subclass that adds extra environment
 * entries, and then turns collection on or off from the default settings key. Counter and key-list
 * helpers record usage against the current journal and do nothing when there is none. Save
 * persists a session only when the journal holds data worth sending. UpdateSettings and the CEIP
 * overloads expect a current journal to exist, so an Initialize overload should run first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Cyotek.ApplicationServices;
// ReSharper disable UnusedMember.Global

namespace Cyotek
{
  public static class Session
  {
    #region Static Methods

    public static void Initialize()
    {
      Initialize(Assembly.GetEntryAssembly());
    }

    public static void Initialize(bool enable, string productCode)
    {
      InitializeImpl(Assembly.GetEntryAssembly(), enable, productCode);
    }

    public static void Initialize(Assembly assembly)
    {
      InitializeImpl(assembly, true, null);
    }

    public static void Save()
    {
      Analytics.Client.Journal journal;

      journal = Analytics.Client.Journal.Current;

      // Saving needs an application id. It is also skipped when HasCountersAndGauges finds nothing
      // meaningful to send.
      if (journal != null && !string.IsNullOrEmpty(journal.ApplicationId) && HasCountersAndGauges(journal))
      {
        try
        {
          journal.SaveSession(true, true, false);
        }
        catch
        {
          // don't let journal errors leak to surface
        }
      }
    }

    public static void UpdateSettings(bool enabled)
    {
      Analytics.Client.Journal journal;

      journal = Analytics.Client.Journal.Current;

      // Transport is always re-enabled, and the journal is told to throw if no transport agent is
      // found. Only the enabled flag depends on the argument.
      journal.ThrowExceptionIfTransportAgentNotFound = true;
      journal.IsTransportDisabled = false;
      journal.IsEnabled = enabled;
    }

    /// <summary>
    /// Returns false for a null journal or for one with no gauges and no counters. If a
    /// "#StartupEvents" counter exists, data counts only when it has more than one item, so a
    /// single startup entry gives false. Otherwise any counter or gauge gives true.
    /// </summary>
    private static bool HasCountersAndGauges(Analytics.Client.IMetricsContext journal)
    {
      bool result;

      // silly library throws an exception saving if no counters or gauges saved
      // so do some basic handling
      if (journal != null)
      {
        Analytics.Client.Counter startupCounter;

        if (!journal.Gauges.Any() && !journal.Counters.Any())
        {
          result = false;
        }
        else if (journal.TryGetCounter("#StartupEvents", out startupCounter))
        {
          result = startupCounter.Value.Items.Length > 1;
        }
        else
        {
          result = true;
        }
      }
      else
      {
        result = false;
      }

      return result;
    }

    private static void InitializeImpl(Assembly assembly, bool enabled, string productCode)
    {
      if (assembly == null)
      {
        throw new ArgumentNullException(nameof(assembly));
      }
      {
        SettingsKey settingsKey;
        string finalProductCode;
        string companyName;
        Version productVersion;

        // An explicit product code takes priority over the assembly's own. The version falls back
        // to the file version when no product version is found.
        finalProductCode = productCode ?? AssemblyHelpers.GetProductCode(assembly);

        companyName = AssemblyHelpers.GetCompanyName(assembly);
        productVersion = AssemblyHelpers.GetProductVersion(assembly) ?? AssemblyHelpers.GetFileVersion(assembly);

        // The nested journal type is used so that its extra environment entries are reported.
        new EnvironmentJournal().Initialize(companyName, finalProductCode, productVersion.ToString());

        settingsKey = SettingsKey.DefaultSettings;

        // When enabled is false, the settings step is skipped entirely. Otherwise the PhoneHome
        // value decides, defaulting to true when it is not set.
        if (settingsKey != null && enabled)
        {
          UpdateSettings(settingsKey.GetBoolean("PhoneHome", true));
        }
      }
    }

    public static void IncrementCounter(string key, string name)
    {
      Analytics.Client.Journal journal;
      
      journal = Analytics.Client.Journal.Current;

      if (journal != null)
      {
        journal.Counter(key).Increment(name);
      }
    }

    public static void IncrementCounter(string key, Type type)
    {
      Analytics.Client.Journal journal;

      journal = Analytics.Client.Journal.Current;

      if (journal != null)
      {
        // Counts by full type name, so same-named types in different namespaces stay separate.
        journal.Counter(key).Increment(type.FullName);
      }
    }

    public static void IncrementDefault(this Analytics.Client.Counter counter, string key)
    {
      if (counter != null)
      {
        // A null key is counted under "(default)".
        counter.Increment(key ?? "(default)");
      }
    }

    /// <summary>
    /// Records each item's runtime type rather than T, so a collection typed by an interface lists
    /// the concrete classes.
    /// </summary>
    public static void ListPlugins<T>(string key, IEnumerable<T> collection)
    {
      Analytics.Client.Journal journal;

      journal = Analytics.Client.Journal.Current;

      if (journal != null)
      {
        Analytics.Client.KeyList list;

        list = journal.KeyList(key);

        if (list != null)
        {
          foreach (T item in collection)
          {
            list.Add(item.GetType().FullName);
          }
        }
      }
    }

    public static void LogFeature(this Analytics.Client.KeyList context, string name, string value)
    {
      if (!string.IsNullOrEmpty(value))
      {
        context.Add(name);
      }
    }

    /// <summary>
    /// For a Flags enum, every defined value contained in mode is added as "name:value". For
    /// example, Read|Write adds "name:Read" and "name:Write". A zero-valued member always matches,
    /// because HasFlag of zero is true. Non-flag enums add a single "name:value".
    /// </summary>
    public static void LogFeature(this Analytics.Client.KeyList context, string name, Enum mode)
    {
      Type enumType;

      enumType = mode.GetType();

      if (enumType.GetAttribute<FlagsAttribute>() != null)
      {
        IEnumerator enumerator;

        enumerator = Enum.GetValues(enumType).GetEnumerator();

        try
        {
          while (enumerator.MoveNext())
          {
            object item;

            item = enumerator.Current;

            if (mode.HasFlag((Enum)item))
            {
              context.Add(name + ":" + item?.ToString());
            }
          }
        }
        finally
        {
          (enumerator as IDisposable)?.Dispose();
        }
      }
      else
      {
        context.Add(name + ":" + mode?.ToString());
      }
    }

    /// <summary>
    /// An empty collection logs nothing, and a non-empty one logs just the name.
    /// </summary>
    public static void LogFeature<T>(this Analytics.Client.KeyList context, string name, ICollection<T> items)
    {
      context.LogFeature(name, items.Count > 0);
    }

    public static void LogFeature(this Analytics.Client.KeyList context, string name, bool value)
    {
      if (value)
      {
        context.Add(name);
      }
    }

    /// <summary>
    /// Zero or negative values log nothing.
    /// </summary>
    public static void LogFeature(this Analytics.Client.KeyList context, string name, int value)
    {
      if (value > 0)
      {
        context.Add(name);
      }
    }
    #endregion

    #region Nested Types

    private sealed class EnvironmentJournal : Analytics.Client.DesktopJournal
    {
      #region Methods

      /// <summary>
      /// Two entries go ahead of the base entries: one built from string resources, and the entry
      /// assembly's product component. The second is omitted when there is no entry assembly.
      /// </summary>
      protected override IEnumerable<Analytics.Client.EnvironmentEntry> GetEnvironmentEntries()
      {
        Assembly assembly;
        List<Analytics.Client.EnvironmentEntry> result;

        result = new List<Analytics.Client.EnvironmentEntry>();
        assembly = Assembly.GetEntryAssembly();

        result.Add(new Analytics.Client.EnvironmentEntry(StringResources.GetString(31946), StringResources.GetString(31748)));

        if (assembly != null)
        {
          result.Add(new Analytics.Client.EnvironmentEntry("SourceProductComponent", AssemblyHelpers.GetProductComponent(assembly)));
        }

        result.AddRange(base.GetEnvironmentEntries());

        return result;
      }
      #endregion
    }
    #endregion

    /// <summary>
    /// Enables collection unconditionally.
    /// </summary>
    public static void ApplyCeipSettingsToJournal()
    {
      UpdateSettings(true);
    }

    public static void ApplyCeipSettingsToJournal(IApplication application)
    {
      ApplyCeipSettingsToJournal(application.Settings);
    }

    public static void ApplyCeipSettingsToJournal(IApplicationSettings settings)
    {
      UpdateSettings(settings.EnableCeip);
    }

    /// <summary>
    /// The application's EnableCeip setting is applied after initialization, so it overrides
    /// whatever the PhoneHome setting chose.
    /// </summary>
    public static void Initialize(IApplication application)
    {
      Initialize();

      ApplyCeipSettingsToJournal(application);
    }
  }
}
