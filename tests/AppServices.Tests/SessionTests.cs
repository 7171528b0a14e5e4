/*
 * Checks that Session keeps named counters and that Session.Save writes them as XML into a journal
 * folder for this product under local application data. Session is initialized from this assembly,
 * which carries its own product code attribute. The folder is deleted afterwards even when the
 * check fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Cyotek;
using Xunit;

[assembly: AssemblyProductCode("AppServicesTests", "AST")]

namespace AppServices.Tests
{
  public class SessionTests
  {
    #region Tests

    [Fact]
    public void Save_WithCommandCounters_WritesJournalFile()
    {
      string folder;
      XElement counter;

      folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Cyotek", "Journals", "AppServicesTests");

      Session.Initialize(typeof(SessionTests).Assembly);
      Session.IncrementCounter("CommandCounters", "exit");
      Session.IncrementCounter("CommandCounters", "exit");

      try
      {
        Session.Save();

        // Single on the file list requires exactly one journal file, and the counter element is
        // picked out by its name attribute; two increments of exit must read back as 2.
        counter = XDocument.Load(Directory.GetFiles(folder, "*.xml").Single()).Root.Elements("counter").Single(c => (string)c.Attribute("name") == "CommandCounters");
        Assert.Equal("2", counter.Elements("item").Single(i => (string)i.Attribute("key") == "exit").Attribute("value").Value);
      }
      finally
      {
        if (Directory.Exists(folder))
        {
          Directory.Delete(folder, true);
        }
      }
    }

    #endregion
  }
}
