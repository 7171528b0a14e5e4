// Stand-in for the analytics client library (Cyotek.Analytics.Client): the journal of an application
// session. SaveSession writes it as <journal> .xml into the journal folder
// (<LocalApplicationData>/<company>/Journals/<application id>/), the files the transport agent
// Bribevia.Luminitix.Transport.exe (part 076) uploads; the agent is started from the application's
// folder with that folder as its argument.

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Cyotek.Analytics.Client
{
  public abstract class Journal : MetricsContext, IMetricsContext
  {
    #region Constants

    private const string TransportAgentFileName = "Bribevia.Luminitix.Transport.exe";

    #endregion

    #region Fields

    private string company;

    private DateTime started;

    private string version;

    #endregion

    #region Constructors

    protected Journal()
    {
      this.IsEnabled = true;
    }

    #endregion

    #region Properties

    public static Journal Current { get; private set; }

    public string ApplicationId { get; private set; }

    public bool IsEnabled { get; set; }

    public bool IsTransportDisabled { get; set; }

    public bool ThrowExceptionIfTransportAgentNotFound { get; set; }

    #endregion

    #region Methods

    public void Initialize(string company, string productCode, string version)
    {
      this.company = company;
      this.ApplicationId = productCode;
      this.version = version;
      this.started = DateTime.UtcNow;

      Current = this;
    }

    /// <summary>
    /// Writes the session to a new journal file; endSession starts a fresh session afterwards,
    /// startTransport runs the transport agent on the journal folder (waiting for it if asked).
    /// </summary>
    public void SaveSession(bool endSession, bool startTransport, bool waitForTransport)
    {
      string folder;

      if (this.IsEnabled)
      {
        if (!this.Counters.Any() && !this.Gauges.Any())
        {
          throw new InvalidOperationException("The session holds no counters or gauges.");
        }

        folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), this.company ?? string.Empty, "Journals", this.ApplicationId);

        Directory.CreateDirectory(folder);
        this.CreateDocument().Save(Path.Combine(folder, this.ApplicationId + "_" + Guid.NewGuid().ToString("N") + ".xml"));

        if (endSession)
        {
          this.Clear();
          this.started = DateTime.UtcNow;
        }

        if (startTransport && !this.IsTransportDisabled)
        {
          this.StartTransportAgent(folder, waitForTransport);
        }
      }
    }

    protected virtual IEnumerable<EnvironmentEntry> GetEnvironmentEntries()
    {
      return Enumerable.Empty<EnvironmentEntry>();
    }

    private XDocument CreateDocument()
    {
      return new XDocument(new XElement("journal",
                                        new XAttribute("application", this.ApplicationId),
                                        new XAttribute("company", this.company ?? string.Empty),
                                        new XAttribute("version", this.version ?? string.Empty),
                                        new XAttribute("started", this.started.ToString("o", CultureInfo.InvariantCulture)),
                                        new XAttribute("ended", DateTime.UtcNow.ToString("o", CultureInfo.InvariantCulture)),
                                        new XElement("environment", this.GetEnvironmentEntries().Select(e => new XElement("entry", new XAttribute("name", e.Name), new XAttribute("value", e.Value ?? string.Empty)))),
                                        this.Counters.Select(c => new XElement("counter", new XAttribute("name", c.Name), new XAttribute("unit", c.Unit), c.Value.Items.Select(i => new XElement("item", new XAttribute("key", i.Key), new XAttribute("value", i.Value))))),
                                        this.Gauges.Select(g => new XElement("gauge", new XAttribute("name", g.Key), new XAttribute("value", g.Value))),
                                        this.KeyLists.Select(l => new XElement("keyList", new XAttribute("name", l.Name), l.Keys.Select(k => new XElement("key", k))))));
    }

    private void StartTransportAgent(string folder, bool wait)
    {
      string fileName;

      fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, TransportAgentFileName);

      if (File.Exists(fileName))
      {
        using (Process process = Process.Start(new ProcessStartInfo(fileName, "\"" + folder + "\"") { UseShellExecute = false, CreateNoWindow = true }))
        {
          if (wait)
          {
            process.WaitForExit();
          }
        }
      }
      else if (this.ThrowExceptionIfTransportAgentNotFound)
      {
        throw new FileNotFoundException("The analytics transport agent was not found.", fileName);
      }
    }

    #endregion
  }
}
