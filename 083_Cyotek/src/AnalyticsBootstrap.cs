/*
 * Sets up the analytics journal from an assembly's metadata and later saves its session. The
 * public initializers all lead into Initialize, which fills in the application id, company name
 * and version, creates an EnvironmentJournal and, when metrics are requested and default settings
 * exist, applies the stored TelemetryEnabled flag through SetJournalEnabled. FlushJournal then
 * works on Journal.Current and saves only when EnsureMetricsExist finds data worth sending.
 */
using System.Linq;

namespace Cyotek
{
	internal static class AnalyticsBootstrap
	{
		public static void InitializeFromEntryAssembly()
		{
			InitializeFromAssembly(System.Reflection.Assembly.GetEntryAssembly());
		}

		public static void InitializeWithOptions(bool enableMetrics, string applicationId)
		{
			Initialize(System.Reflection.Assembly.GetEntryAssembly(), enableMetrics, applicationId);
		}

		public static void InitializeFromAssembly(System.Reflection.Assembly source)
		{
			// Metrics are enabled, and the application id is left null so Initialize takes it from
			// the assembly's product code.
			Initialize(source, true, null);
		}

		/// <summary>
		/// Puts two entries before the base environment report: a fixed "Managed" entry and, when
		/// an entry assembly exists, its product component.
		/// </summary>
		private sealed class EnvironmentJournal : Cyotek.Analytics.Client.DesktopJournal
		{
			protected override System.Collections.Generic.IEnumerable<Cyotek.Analytics.Client.EnvironmentEntry> GetEnvironmentEntries()
			{
				System.Collections.Generic.List<Cyotek.Analytics.Client.EnvironmentEntry> entries;
				System.Reflection.Assembly assembly;

				assembly = System.Reflection.Assembly.GetEntryAssembly();
				entries = new System.Collections.Generic.List<Cyotek.Analytics.Client.EnvironmentEntry>();

				entries.Add(new Cyotek.Analytics.Client.EnvironmentEntry("Managed", StringResources.ch(36674)));

				// GetEntryAssembly can return null, for example when called from unmanaged code,
				// so the entry is left out in that case.
				if (assembly != null)
				{
					entries.Add(new Cyotek.Analytics.Client.EnvironmentEntry("Entry assembly", AssemblyHelpers.GetProductComponent(assembly)));
				}

				entries.AddRange(base.GetEnvironmentEntries());

				return entries;
			}
		}

		private static void Initialize(System.Reflection.Assembly source, bool enableMetrics, string applicationId)
		{
			EnvironmentJournal journal;
			SettingsKey settings;
			string companyName;
			System.Version version;

			if (source == null)
			{
				throw new System.ArgumentNullException("source");
			}

			// Only null triggers the lookup; an empty string passed in is kept as given.
			if (applicationId == null)
			{
				applicationId = AssemblyHelpers.GetProductCode(source);
			}

			companyName = AssemblyHelpers.GetCompanyName(source);
			version = AssemblyHelpers.GetProductVersion(source);

			if (version == null)
			{
				version = AssemblyHelpers.GetFileVersion(source);
			}

			journal = new EnvironmentJournal();
			journal.Initialize(companyName, applicationId, version.ToString());

			settings = SettingsKey.DefaultSettings;

			// With enableMetrics false, the journal's enabled state is not changed; a missing
			// setting counts as enabled.
			if (settings != null && enableMetrics)
			{
				SetJournalEnabled(settings.GetBoolean("TelemetryEnabled", true));
			}
		}

		public static void FlushJournal()
		{
			Cyotek.Analytics.Client.Journal journal;

			journal = Cyotek.Analytics.Client.Journal.Current;

			if (!string.IsNullOrEmpty(journal?.ApplicationId) && EnsureMetricsExist(journal))
			{
				try
				{
					// Any failure while saving is swallowed, so flushing never throws to the
					// caller.
					journal.SaveSession(true, true, false);
				}
				catch
				{
				}
			}
		}

		public static void SetJournalEnabled(bool enable)
		{
			Cyotek.Analytics.Client.Journal journal;

			journal = Cyotek.Analytics.Client.Journal.Current;

			journal.ThrowExceptionIfTransportAgentNotFound = true;
			journal.IsTransportDisabled = false;
			journal.IsEnabled = enable;
		}

		/// <summary>
		/// Any gauge is enough to return true. With only counters, a PROGRAM_RUN counter decides:
		/// one item gives false, two give true; if there is no PROGRAM_RUN counter, the other
		/// counters give true. Null data, or no gauges and no counters, give false.
		/// </summary>
		private static bool EnsureMetricsExist(Cyotek.Analytics.Client.IMetricsContext data)
		{
			bool result;

			if (data != null)
			{
				if (data.Gauges.Any())
				{
					result = true;
				}
				else if (data.Counters.Any())
				{
					Cyotek.Analytics.Client.Counter counter;

					if (data.TryGetCounter("PROGRAM_RUN", out counter))
					{
						result = counter.Value.Items.Length > 1;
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
			}
			else
			{
				result = false;
			}

			return result;
		}
	}
}
