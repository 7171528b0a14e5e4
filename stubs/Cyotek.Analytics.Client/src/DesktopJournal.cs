// Stand-in for the analytics client library (Cyotek.Analytics.Client): a journal for desktop
// programs, describing the operating system and runtime in its environment entries.

using System;
using System.Collections.Generic;
using System.Globalization;

namespace Cyotek.Analytics.Client
{
  public abstract class DesktopJournal : Journal
  {
    #region Methods

    protected override IEnumerable<EnvironmentEntry> GetEnvironmentEntries()
    {
      return new[]
             {
               new EnvironmentEntry("OperatingSystem", Environment.OSVersion.VersionString),
               new EnvironmentEntry("Is64BitOperatingSystem", Environment.Is64BitOperatingSystem.ToString()),
               new EnvironmentEntry("RuntimeVersion", Environment.Version.ToString()),
               new EnvironmentEntry("Culture", CultureInfo.CurrentUICulture.Name)
             };
    }

    #endregion
  }
}
