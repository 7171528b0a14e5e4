/*
 * Holds a list of external tools, loads and saves them as rows of an XML store with five columns,
 * and gives each tool a back reference to the collection. A tool starts a process whose command,
 * arguments and working folder pass through the collection's expand callback. The callback must
 * therefore be assigned before a tool runs for any text to be replaced. Clone copies the settings
 * and every tool and points the copies at the new collection.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Cyotek.Data;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// The external tools of a generation B application (Tools ▸ External Tools), kept in an XML store
  /// with the columns of the generation A list, so the two read the same files.
  /// </summary>
  public class ExternalToolCollection : List<IExternalTool>, IExternalToolCollection
  {
    #region Constructors

    public ExternalToolCollection(IApplication application)
    {
      this.Application = application;
      this.ArgumentVariables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      this.InitialDirectoryVariables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
    }

    #endregion

    #region Properties

    public IApplication Application { get; set; }

    public IDictionary<string, string> ArgumentVariables { get; set; }

    public ExpandStringCallback ExpandStringCallback { get; set; }

    public string FileName { get; set; }

    public IDictionary<string, string> InitialDirectoryVariables { get; set; }

    bool ICollection<IExternalTool>.IsReadOnly => false;

    #endregion

    #region Methods

    public object Clone()
    {
      ExternalToolCollection result;

      // The variable maps are copied into new dictionaries, so edits on the clone leave the
      // original untouched; the callback delegate is shared.
      result = new ExternalToolCollection(this.Application)
               {
                 FileName = this.FileName,
                 ExpandStringCallback = this.ExpandStringCallback,
                 ArgumentVariables = new Dictionary<string, string>(this.ArgumentVariables, StringComparer.OrdinalIgnoreCase),
                 InitialDirectoryVariables = new Dictionary<string, string>(this.InitialDirectoryVariables, StringComparer.OrdinalIgnoreCase)
               };

      // Adding through the explicit Add sets each copied tool's Owner to the clone;
      // MemberwiseClone alone would leave it pointing at this collection.
      foreach (IExternalTool tool in this)
      {
        ((ICollection<IExternalTool>)result).Add((IExternalTool)tool.Clone());
      }

      return result;
    }

    /// <summary>
    /// Reads the tools of <see cref="FileName"/>; a missing file gives no tools.
    /// </summary>
    public void Load()
    {
      // Clears first, so loading replaces the tools instead of appending to them.
      this.Clear();

      if (File.Exists(this.FileName))
      {
        Store store;

        store = new XmlStore(this.FileName);

        while (store.SeekNext())
        {
          // A null cell becomes an empty string through Convert.ToString or false through
          // Convert.ToBoolean; Owner is set here because List.Add does not set it.
          this.Add(new ExternalTool
                   {
                     Title = Convert.ToString(store["Title"]),
                     Command = Convert.ToString(store["Command"]),
                     Arguments = Convert.ToString(store["Arguments"]),
                     InitialDirectory = Convert.ToString(store["InitialDirectory"]),
                     PromptForArguments = Convert.ToBoolean(store["PromptForArgument"]),
                     Owner = this
                   });
        }
      }
    }

    public void Save()
    {
      StoreSchema schema;
      Store store;

      // The schema must exist before the store is created; its column names, PromptForArgument
      // included, are the ones Load reads back.
      schema = new StoreSchema();
      schema.Add("Arguments", typeof(string));
      schema.Add("Command", typeof(string));
      schema.Add("InitialDirectory", typeof(string));
      schema.Add("Title", typeof(string));
      schema.Add("PromptForArgument", typeof(bool));
      store = new XmlStore(schema);

      foreach (IExternalTool tool in this)
      {
        store.AddNew();
        store.SetString("Title", tool.Title);
        store.SetString("Command", tool.Command);
        store.SetString("Arguments", tool.Arguments);
        store.SetString("InitialDirectory", tool.InitialDirectory);
        store.SetBoolean("PromptForArgument", tool.PromptForArguments);
      }

      // Writes one row per tool, in list order, to FileName.
      store.SaveStore(this.FileName);
    }

    internal string Expand(string value)
    {
      // With no callback, the text is returned unchanged.
      return this.ExpandStringCallback != null ? this.ExpandStringCallback(value) : value;
    }

    void ICollection<IExternalTool>.Add(IExternalTool item)
    {
      // Sets Owner before adding so the tool expands through this collection; the public List.Add
      // used elsewhere does not do this.
      item.Owner = this;
      this.Add(item);
    }

    #endregion
  }

  /// <summary>
  /// A program started from the Tools menu, with the command, arguments and folder expanded by its
  /// collection.
  /// </summary>
  public class ExternalTool : IExternalTool
  {
    #region Properties

    public string Arguments { get; set; }

    public string Command { get; set; }

    public string InitialDirectory { get; set; }

    public IExternalToolCollection Owner { get; set; }

    public bool PromptForArguments { get; set; }

    public string Title { get; set; }

    public bool UseOutputWindow { get; set; }

    #endregion

    #region Methods

    public object Clone()
    {
      return this.MemberwiseClone();
    }

    public string GetCommandLine()
    {
      // Example: Command "tool.exe" and Arguments "-v" give "tool.exe -v"; empty or null Arguments
      // give "tool.exe" with no trailing space.
      return string.IsNullOrEmpty(this.Arguments) ? this.Expand(this.Command) : this.Expand(this.Command) + " " + this.Expand(this.Arguments);
    }

    public void Run()
    {
      // Uses the stored arguments and no callback, so output is never redirected.
      this.Run(this.Arguments, null);
    }

    public void Run(Action<string> outputWriterCallback)
    {
      this.Run(this.Arguments, outputWriterCallback);
    }

    /// <summary>
    /// The given arguments replace the stored ones for this run only.
    /// </summary>
    public void Run(string arguments)
    {
      this.Run(arguments, null);
    }

    /// <summary>
    /// With an output callback and <see cref="UseOutputWindow"/>, each line the program writes is
    /// passed to the callback.
    /// </summary>
    public void Run(string arguments, Action<string> outputWriterCallback)
    {
      Process process;
      bool redirect;

      // Output is captured only when both conditions hold; otherwise the program is started
      // through the shell.
      redirect = this.UseOutputWindow && outputWriterCallback != null;
      process = new Process();
      process.StartInfo.FileName = this.Expand(this.Command);
      process.StartInfo.Arguments = this.Expand(arguments);
      process.StartInfo.WorkingDirectory = this.Expand(this.InitialDirectory);
      // Process allows redirection only with UseShellExecute false, so the two flags are always
      // set as opposites.
      process.StartInfo.UseShellExecute = !redirect;
      process.StartInfo.RedirectStandardOutput = redirect;

      if (redirect)
      {
        // Data is null when the output ends, so that event is not passed on; the handler is raised
        // on a background thread.
        process.OutputDataReceived += (sender, e) => { if (e.Data != null) { outputWriterCallback(e.Data); } };
      }

      // Run returns once the process has started and does not wait for it to exit.
      process.Start();

      if (redirect)
      {
        // Asynchronous line reading can only begin after Start.
        process.BeginOutputReadLine();
      }
    }

    private string Expand(string value)
    {
      // A tool whose Owner is not an ExternalToolCollection uses the text unchanged, and a null
      // result from the collection also falls back to the original text.
      return (this.Owner as ExternalToolCollection)?.Expand(value) ?? value;
    }

    #endregion
  }
}
