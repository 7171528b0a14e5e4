/*
 * Sets up the analytics journal for an application and saves its session metrics at shutdown. Each
 * public initialise method funnels into Initialize, which reads the product code, company name and
 * version from an assembly, creates an AppJournal and initialises it. When settings are loaded,
 * Initialize then applies the stored enabled flag through ConfigureJournal. ShutdownSession and
 * ConfigureJournal act on Journal.Current rather than on a journal passed in, and AppJournal puts
 * its own environment entries ahead of those from the desktop base journal.
 */
using System;
using System.Linq;
using System.Reflection;
using Cyotek.Analytics.Client;

namespace Cyotek
{
  internal static class AnalyticsBootstrap
  {
    #region Public Methods

    /// <summary>
    /// Initialises analytics for the entry assembly.
    /// </summary>
    public static void InitializeDefault()
    {
      InitializeForAssembly(Assembly.GetEntryAssembly());
    }

    /// <summary>
    /// A null productCode makes Initialize read the code from the entry assembly instead.
    /// </summary>
    public static void InitializeWithOptions(bool loadSettings, string productCode)
    {
      Initialize(Assembly.GetEntryAssembly(), loadSettings, productCode);
    }

    public static void InitializeForAssembly(Assembly assembly)
    {
      // On this path settings are always loaded and the product code always comes from the
      // assembly.
      Initialize(assembly, true, null);
    }

    /// <summary>
    /// Attempts to save metrics from the current session
    /// </summary>
    public static void ShutdownSession()
    {
      Journal journal = Journal.Current;

      if (journal != null)
      {
        if (!string.IsNullOrEmpty(journal.ApplicationId))
        {
          // Saving is skipped when there is no journal, no application id or nothing worth
          // recording, and any exception from the save is discarded so shutdown carries on.
          if (HasMetrics(journal))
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
      }
    }

    public static void ConfigureJournal(bool enabled)
    {
      Journal journal = Journal.Current;
      journal.ThrowExceptionIfTransportAgentNotFound = true;
      journal.IsTransportDisabled = false;
      journal.IsEnabled = enabled;
    }

    #endregion Public Methods

    #region Private Methods

    private static bool HasMetrics(IMetricsContext context)
    {
      bool result;
      Counter counter;
      if (context != null)
      {
        // && binds before ||, so any gauge is enough, but counters count only when there is no Run
        // counter or it holds more than one item; for example, a lone Run counter with one item
        // gives false.
        result = context.Gauges.Any() || context.Counters.Any() && (!context.TryGetCounter("Run", out counter) || counter.Value.Items.Length > 1);
      }
      else
      {
        result = false;
      }
      return result;
    }

    /// <summary>
    /// Initialises this instance.
    /// </summary>
    private static void Initialize(Assembly assembly, bool loadSettings, string productCode)
    {
      if (assembly == null)
      {
        throw new ArgumentNullException("assembly");
      }
      string text = productCode;
      if (productCode == null)
      {
        text = AssemblyHelpers.GetProductCode(assembly);
      }
      string productName = AssemblyHelpers.GetCompanyName(assembly);
      Version productVersion = AssemblyHelpers.GetProductVersion(assembly);
      // The product version falls back to the file version when the assembly does not supply one.
      if (productVersion == null)
      {
        productVersion = AssemblyHelpers.GetFileVersion(assembly);
      }
      string value = productVersion.ToString();
      Journal journal = new AppJournal();
      journal.Initialize(productName, text, value);
      SettingsKey settingsKey = SettingsKey.DefaultSettings;
      if (settingsKey != null && loadSettings)
      {
        // A missing JournalEnabled setting reads as true, so analytics stays on unless it was
        // switched off.
        bool boolean = settingsKey.GetBoolean("JournalEnabled", true);
        ConfigureJournal(boolean);
      }
    }

    #endregion Private Methods

    private sealed class AppJournal : DesktopJournal
    {
      #region Protected Methods

      /// <summary>
      /// Gets the environment entries for this journal
      /// </summary>
      /// <returns>
      /// Returns a collection of <see cref="T:Cyotek.Analytics.Client.EnvironmentEntry"/> instances containing details about the environment
      /// </returns>
      protected override System.Collections.Generic.IEnumerable<EnvironmentEntry> GetEnvironmentEntries()
      {
        var result = new System.Collections.Generic.List<EnvironmentEntry>();
        Assembly entryAssembly = Assembly.GetEntryAssembly();
        result.Add(new EnvironmentEntry(ResourceText.GetString(18064), ResourceText.GetString(18145)));
        if (entryAssembly != null)
        {
          // This entry is added only when an entry assembly exists, since GetEntryAssembly returns
          // null when there is no managed entry point.
          result.Add(new EnvironmentEntry("AssemblyVersion", AssemblyHelpers.GetProductComponent(entryAssembly)));
        }
        // Base entries are appended after this journal's own, so they follow them in the result.
        result.AddRange(base.GetEnvironmentEntries());
        return result;
      }

      #endregion Protected Methods
    }
  }
}
