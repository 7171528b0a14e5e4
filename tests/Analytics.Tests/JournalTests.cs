using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Cyotek.Analytics.Client;
using Xunit;

namespace Analytics.Tests
{
  public class JournalTests
  {
    #region Tests

    [Fact]
    public void SaveSession_WithCounters_WritesJournalFileHoldingThem()
    {
      string applicationId;
      string companyFolder;
      TestJournal journal;
      XElement root;

      applicationId = "AnalyticsTests" + Guid.NewGuid().ToString("N");
      companyFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CyotekAnalyticsTests");
      journal = new TestJournal();
      journal.Initialize("CyotekAnalyticsTests", applicationId, "1.0.0.0");
      journal.IsTransportDisabled = true;

      try
      {
        journal.Counter("Commands").Increment("Open");
        journal.Counter("Commands").Increment("Open");
        journal.Counter("Network_BytesDownloaded", Unit.Bytes).Increment("text/html", 512);

        journal.SaveSession(true, true, false);

        root = XDocument.Load(Directory.GetFiles(Path.Combine(companyFolder, "Journals", applicationId), "*.xml").Single()).Root;
        Assert.Equal(applicationId, (string)root.Attribute("application"));
        Assert.Equal("2", ItemValue(root, "Commands", "Open"));
        Assert.Equal("512", ItemValue(root, "Network_BytesDownloaded", "text/html"));
        Assert.Empty(journal.Counters);
      }
      finally
      {
        Directory.Delete(companyFolder, true);
      }
    }

    #endregion

    #region Methods

    private static string ItemValue(XElement root, string counter, string key)
    {
      return root.Elements("counter").Where(c => (string)c.Attribute("name") == counter).Elements("item").Single(i => (string)i.Attribute("key") == key).Attribute("value").Value;
    }

    #endregion

    #region Nested Types

    private sealed class TestJournal : DesktopJournal
    {
    }

    #endregion
  }
}
