/*
 * Sets up and feeds the analytics journal for the crawler. The Initialize overloads read the
 * company, product code and version from an assembly and start a desktop journal, then apply the
 * user's EnableAnalytics setting through ConfigureJournal. The counter and key-list helpers all
 * act on Journal.Current and do nothing when there is no journal or no key list.
 * SaveSessionIfEnabled is the closing step and writes the session only when it holds data worth
 * keeping.
 */
namespace Cyotek
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Reflection;
  using Cyotek.Analytics.Client;
  using Cyotek.Net.Http;
  using Cyotek.Web.Crawler;

  /// <summary>Contains helper methods for initializing analytics functionality.</summary>
  internal static class AnalyticsHelper
  {
    #region Static Methods

    public static void InitializeFromEntryAssembly()
    {
      // The entry assembly can be null, for example when hosted from unmanaged code, and
      // Initialize then throws ArgumentNullException.
      InitializeFromAssembly(Assembly.GetEntryAssembly());
    }

    public static void InitializeFromEntryAssemblyWith(bool isEnabled, string productCode)
    {
      Initialize(Assembly.GetEntryAssembly(), isEnabled, productCode);
    }

    public static void InitializeFromAssembly(Assembly assembly)
    {
      // Passing null as the product code makes Initialize read the code from the assembly.
      Initialize(assembly, true, null);
    }

    public static void SaveSessionIfEnabled()
    {
      Journal journal;

      // if there is a current journal with an application id and some items,
      // save the session

      journal = Journal.Current;

      // Both checks must pass: a journal without an application id is skipped, and so is one
      // holding only trivial data.
      if (!string.IsNullOrEmpty(journal?.ApplicationId) && ContainsValueItems(journal))
      {
        try
        {
          // Any failure while saving is swallowed, so shutting down never fails because of
          // analytics.
          journal.SaveSession(true, true, false);
        }
        catch
        {
          // ignored
        }
      }
    }

    public static void ConfigureJournal(bool isAppEnabled)
    {
      Journal journal;

      journal = Journal.Current;

      // Journal.Current is used without a null check, so this must run after a journal has been
      // initialized.
      journal.ThrowExceptionIfTransportAgentNotFound = true;
      journal.IsTransportDisabled = false;
      journal.IsEnabled = isAppEnabled;
    }

    /// <summary>
    /// Decides whether the context holds real data. Any gauge counts. With no gauges and no
    /// counters there is nothing. A Requests counter counts only with more than one item, so a
    /// journal whose only counter is Requests with one item returns false. Any other counter
    /// counts.
    /// </summary>
    private static bool ContainsValueItems(IMetricsContext context)
    {
      bool contains;

      contains = false;

      if (context != null)
      {
        Counter requests;

        requests = null;

        if (context.Gauges.Any())
        {
          contains = true;
        }
        else if (!context.Counters.Any())
        {
          contains = false;
        }
        else if (context.TryGetCounter(Counters.Requests, out requests))
        {
          contains = requests.Value.Items.Length > 1;
        }
        else
        {
          contains = true;
        }
      }

      return contains;
    }

    private static void Initialize(Assembly assembly, bool isAppEnabled, string productCode)
    {
      if (assembly == null)
      {
        throw new System.ArgumentNullException(nameof(assembly));
      }

      if (productCode == null)
      {
        productCode = AssemblyHelpers.GetProductCode(assembly);
      }

      string companyName;
      string version;

      companyName = AssemblyHelpers.GetCompanyName(assembly);
      // Uses the product version when the assembly has one, otherwise the file version.
      version = AssemblyHelpers.GetProductVersion(assembly)?.ToString() ?? AssemblyHelpers.GetFileVersion(assembly).ToString();

      new DesktopEnvironmentJournal().Initialize(companyName, productCode, version);

      // disable global analytics if needed

      SettingsKey settings;

      settings = SettingsKey.DefaultSettings;

      // When settings are missing or the caller turned analytics off, the journal is left as
      // initialized and the EnableAnalytics setting, which defaults to true, is not applied.
      if (settings != null && isAppEnabled)
      {
        ConfigureJournal(settings.GetBoolean("EnableAnalytics", true));
      }
    }

    public static void IncrementCounter(string name, string value)
    {
      Journal journal;

      journal = Journal.Current;

      if (journal != null)
      {
        journal.Counter(name).Increment(value);
      }
    }

    public static void IncrementCounterForType(string name, Type type)
    {
      Journal journal;

      journal = Journal.Current;

      if (journal != null)
      {
        // Types are counted by full name, for example "System.String", so same-named types in
        // different namespaces stay separate.
        journal.Counter(name).Increment(type.FullName);
      }
    }

    public static void IncrementWithDefault(this Counter counter, string value)
    {
      if (counter != null)
      {
        // A null value is counted under the Unspecified constant rather than being dropped.
        counter.Increment(value ?? StringConstants.Unspecified);
      }
    }

    public static void AddTypeNames<T>(string name, IEnumerable<T> values)
    {
      Journal journal;
      KeyList keys;

      journal = Journal.Current;
      // If there is no journal, keys stays null and nothing is added. Each value's runtime type is
      // used, not T.
      keys = journal?.KeyList(name);

      if (keys != null)
      {
        foreach (T value in values)
        {
          keys.Add(value.GetType().FullName);
        }
      }
    }

    public static void AddIfNotEmpty(this KeyList keys, string name, string value)
    {
      if (!string.IsNullOrEmpty(value))
      {
        keys.Add(name);
      }
    }

    /// <summary>
    /// A non-flags enum adds one "name, separator, value" key. A flags enum adds one key for each
    /// defined member that the value contains. A member whose value is zero always matches HasFlag,
    /// so it is always added.
    /// </summary>
    public static void AddEnumFlags(this KeyList keys, string name, Enum value)
    {
      Type type;

      type = value.GetType();

      if (type.GetAttribute<FlagsAttribute>() == null)
      {
        keys.Add(name + StringConstants.NameValueSeparator + value);
        return;
      }

      Array all = Enum.GetValues(type);
      foreach (object item in all)
      {
        if (value.HasFlag((Enum)item))
        {
          keys.Add(name + StringConstants.NameValueSeparator + (item == null ? null : item.ToString()));
        }
      }
    }

    public static void AddIfAny<T>(this KeyList keys, string name, ICollection<T> value)
    {
      AddIf(keys, name, value.Count > 0);
    }

    public static void AddIf(this KeyList keys, string name, bool condition)
    {
      if (condition)
      {
        keys.Add(name);
      }
    }

    public static void AddIfPositive(this KeyList keys, string name, int value)
    {
      if (value > 0)
      {
        keys.Add(name);
      }
    }

    public static void AddIfLimitEnabled(this KeyList keys, string name, LimitInfo value)
    {
      if (value != null && value.Enabled)
      {
        keys.Add(name);
      }
    }

    public static void AddIfProxyUsed(this KeyList keys, string name, IProxySettings value)
    {
      if (value != null && value.UseProxy)
      {
        keys.Add(name);
      }
    }

    #endregion

    #region Classes

    private sealed class DesktopEnvironmentJournal : Cyotek.Analytics.Client.DesktopJournal
    {
      /// <summary>
      /// Entries are returned in a set order: Environment=Desktop first, then the entry assembly's
      /// product component when there is an entry assembly, then the base journal's entries.
      /// </summary>
      protected override IEnumerable<EnvironmentEntry> GetEnvironmentEntries()
      {
        List<EnvironmentEntry> entries;
        System.Reflection.Assembly entryAssembly;

        entries = new List<EnvironmentEntry>();
        entryAssembly = System.Reflection.Assembly.GetEntryAssembly();

        entries.Add(new EnvironmentEntry("Environment", "Desktop"));

        if (entryAssembly != null)
        {
          entries.Add(new EnvironmentEntry("EntryAssembly", AssemblyHelpers.GetProductComponent(entryAssembly)));
        }

        entries.AddRange(base.GetEnvironmentEntries());

        return entries;
      }
    }

    #endregion
  }
}
