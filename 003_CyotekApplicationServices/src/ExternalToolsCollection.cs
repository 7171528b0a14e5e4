using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Cyotek.Collections;
using Cyotek.Data;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Encapsulates a collection of <see cref="ExternalTool"/> instances.
  /// </summary>
  public class ExternalToolsCollection : Cyotek.Collections.Collection<ExternalTool>, ICloneable
  {
    #region Constants

    /// <summary>
    /// Static keys shared by every instance; each instance keeps its own handler list, so the keys
    /// only need to be distinct objects.
    /// </summary>
    private static readonly object _eventLoaded = new object();

    private static readonly object _eventSaved = new object();

    #endregion Constants

    #region Fields

    /// <summary>
    /// Null unless a caller assigns a dictionary; Clone copies it with a case-insensitive comparer
    /// even if the source was case-sensitive.
    /// </summary>
    private IDictionary<string, string> _argumentVariables;

    /// <summary>
    /// Created on first subscription only, so collections nobody listens to never allocate a
    /// handler list.
    /// </summary>
    private EventHandlerList _events;

    private string _fileName;

    private IDictionary<string, string> _initialDirectoryVariables;

    /// <summary>
    /// Assigned by reference in Clone, so copies share the same callback.
    /// </summary>
    private ExternalToolProcessCommandLineCallback _processCommandLineFunction;

    private static StoreSchema _schema;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ExternalToolsCollection"/> class.
    /// </summary>
    public ExternalToolsCollection()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ExternalToolsCollection" /> class.
    /// </summary>
    /// <param name="tools">The tools to include in this instance.</param>
    public ExternalToolsCollection(IEnumerable<ExternalTool> tools)
      : this()
    {
      // Items pass through InsertItem, so each tool gets this collection as its Parent.
      this.AddRange(tools);
    }

    #endregion Constructors

    #region Events

    /// <summary>
    /// Occurs when the collection has been loaded.
    /// </summary>
    [Category("Action")]
    public event EventHandler Loaded
    {
      add
      {
        this.Events.AddHandler(_eventLoaded, value);
      }
      // Removing before any subscription must not create the list, so this reads the field rather
      // than the Events property.
      remove
      {
        EventHandlerList events;

        events = _events;

        if (events != null)
        {
          events.RemoveHandler(_eventLoaded, value);
        }
      }
    }

    /// <summary>
    /// Occurs when the collection has been saved.
    /// </summary>
    [Category("Action")]
    public event EventHandler Saved
    {
      add
      {
        this.Events.AddHandler(_eventSaved, value);
      }
      remove
      {
        EventHandlerList events;

        events = _events;

        if (events != null)
        {
          events.RemoveHandler(_eventSaved, value);
        }
      }
    }

    #endregion Events

    #region Properties

    /// <summary>
    /// Gets the schema used to store the external tools.
    /// </summary>
    public static StoreSchema Schema
    {
      get
      {
        // Lazy and without locking; two threads arriving together can each build a schema, and the
        // later assignment wins.
        if (_schema == null)
        {
          _schema = new StoreSchema();
          _schema.Add(@"Arguments", typeof(string));
          _schema.Add(@"Command", typeof(string));
          _schema.Add(@"InitialDirectory", typeof(string));
          _schema.Add(@"Title", typeof(string));
          // The column is named in the singular while the property is PromptForArguments; Load and
          // Save both use this name, so renaming it breaks existing files.
          _schema.Add(@"PromptForArgument", typeof(bool));
        }

        return _schema;
      }
    }

    /// <summary>
    /// Gets or sets the argument variables.
    /// </summary>
    public IDictionary<string, string> ArgumentVariables
    {
      get { return _argumentVariables; }
      set { _argumentVariables = value; }
    }

    /// <summary>
    /// Gets or sets the name of the file associated with this instance.
    /// </summary>
    public string FileName
    {
      get { return _fileName; }
      set { _fileName = value; }
    }

    /// <summary>
    /// Gets or sets the initial directory variables.
    /// </summary>
    public IDictionary<string, string> InitialDirectoryVariables
    {
      get { return _initialDirectoryVariables; }
      set { _initialDirectoryVariables = value; }
    }

    /// <summary>
    /// Gets or sets the process command line function.
    /// </summary>
    public ExternalToolProcessCommandLineCallback ProcessCommandLineFunction
    {
      get { return _processCommandLineFunction; }
      set { _processCommandLineFunction = value; }
    }

    /// <summary>
    /// Gets the event handlers.
    /// </summary>
    protected EventHandlerList Events => _events ?? (_events = new EventHandlerList());

    #endregion Properties

    #region Methods

    /// <summary>
    /// Adds the default variables to a collection.
    /// </summary>
    /// <param name="fields">The target collection.</param>
    public static void AddDefaultVariables(IDictionary<string, string> fields)
    {
      string executablePath;
      string executable;
      string folder;

      // Full path of the running executable, published under the ExecutableFile prefix, while the
      // Executable prefix uses the application's own file name.
      executablePath = Application.ExecutablePath;
      executable = ServiceManager.Current.Application.FileName;
      folder = ApplicationEnvironment.UserSettingsFolder;

      TokenHelpers.AddFileFields(fields, executable, @"Executable");
      TokenHelpers.AddFileFields(fields, executablePath, @"ExecutableFile");
      // Dictionary.Add throws on a duplicate key, so calling this twice on the same dictionary, or
      // on one that already holds SettingsFolder, fails.
      fields.Add(@"SettingsFolder", folder);
    }

    /// <summary>
    /// Performs string expansion on data.
    /// </summary>
    /// <param name="fields">The collection of tokens to replace.</param>
    /// <param name="data">The data.</param>
    /// <returns>The expanded string.</returns>
    public static string ReplaceFields(IDictionary<string, string> fields, string data)
    {
      // Null or empty input is returned unchanged. Tokens are merged first and environment
      // variables expanded second, so a field value holding %NAME% is expanded too.
      return string.IsNullOrEmpty(data) ? data : Environment.ExpandEnvironmentVariables(data.MailMerge(fields));
    }

    /// <summary>
    /// Gets a copy of this collection.
    /// </summary>
    /// <returns>Returns a copy of this collection.</returns>
    public ExternalToolsCollection Clone()
    {
      // Each tool is cloned, so editing the copy leaves this collection untouched; the new
      // collection also becomes the Parent of each clone.
      return new ExternalToolsCollection(this.Select(et => et.Clone()))
      {
        FileName = _fileName,
        ArgumentVariables = _argumentVariables == null ? null : new Dictionary<string, string>(_argumentVariables, StringComparer.OrdinalIgnoreCase),
        InitialDirectoryVariables = _initialDirectoryVariables == null ? null : new Dictionary<string, string>(_initialDirectoryVariables, StringComparer.OrdinalIgnoreCase),
        ProcessCommandLineFunction = _processCommandLineFunction
      };
    }

    /// <summary>
    /// Loads the collection from the last loaded or saved file.
    /// </summary>
    public void Load()
    {
      // Throws ArgumentNullException if no file has been loaded or saved yet.
      this.Load(_fileName);
    }

    /// <summary>
    /// Loads the collection from the specified file.
    /// </summary>
    /// <param name="fileName">Name of the file to load from.</param>
    /// <exception cref="ArgumentNullException">fileName</exception>
    public void Load(string fileName)
    {
      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException(nameof(fileName), @"fileName cannot be null.");
      }

      // The list is cleared before the file is opened, so if opening or reading fails the
      // collection is left empty or partly filled, and Loaded is not raised.
      base.Clear();

      Store store = new XmlStore(fileName); // Store holds no open file, so there is nothing to dispose
      {
        while (store.SeekNext())
        {
          ExternalTool tool;

          tool = new ExternalTool();
          tool.Title = store[@"Title"].ToString();
          tool.Command = store[@"Command"].ToString();
          tool.Arguments = store[@"Arguments"].ToString();
          tool.InitialDirectory = store[@"InitialDirectory"].ToString();
          // Convert.ToBoolean turns null into false, so a missing value means no prompt.
          tool.PromptForArguments = Convert.ToBoolean(store[@"PromptForArgument"]);

          base.Add(tool);
        }
      }

      // The file name is recorded only after a full read, so a failed load keeps the previous
      // name.
      _fileName = fileName;

      this.OnLoaded(EventArgs.Empty);
    }

    /// <summary>
    /// Saves the collection to the last loaded or saved file.
    /// </summary>
    public void Save()
    {
      // Throws ArgumentNullException if no file has been loaded or saved yet.
      this.Save(_fileName);
    }

    /// <summary>
    /// Saves the collection to the specified file.
    /// </summary>
    /// <param name="fileName">Name of the file to save to.</param>
    /// <exception cref="ArgumentNullException">fileName</exception>
    public void Save(string fileName)
    {
      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException(nameof(fileName), @"fileName cannot be null.");
      }

      Store store;

      // A fresh store built from the schema, so the file holds only the current tools, in
      // collection order.
      store = new XmlStore(ExternalToolsCollection.Schema);

      foreach (ExternalTool tool in this)
      {
        store.AddNew();
        store.SetString(@"Title", tool.Title);
        store.SetString(@"Command", tool.Command);
        store.SetString(@"Arguments", tool.Arguments);
        store.SetString(@"InitialDirectory", tool.InitialDirectory);
        store.SetBoolean(@"PromptForArgument", tool.PromptForArguments);
      }

      // The name is recorded and Saved raised only after the write succeeds; if it throws, neither
      // happens.
      store.SaveStore(fileName);

      _fileName = fileName;

      this.OnSaved(EventArgs.Empty);
    }

    /// <summary>
    /// Inserts an item at a specified index
    /// </summary>
    /// <param name="index">The index</param>
    /// <param name="item">The item Value</param>
    protected override void InsertItem(int index, ExternalTool item)
    {
      // Parent is set before the item is stored; a null item throws NullReferenceException here
      // and is never added.
      item.Parent = this;

      base.InsertItem(index, item);
    }

    /// <summary>
    /// Raises the <see cref="Loaded"/> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected virtual void OnLoaded(EventArgs e)
    {
      // With no handler list there can be no subscribers, so the list is not created just to be
      // read.
      if (_events != null)
      {
        EventHandler handler;

        handler = (EventHandler)_events[_eventLoaded];

        if (handler != null)
        {
          handler(this, e);
        }
      }
    }

    /// <summary>
    /// Raises the <see cref="Saved"/> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected virtual void OnSaved(EventArgs e)
    {
      if (_events != null)
      {
        EventHandler handler;

        handler = (EventHandler)_events[_eventSaved];

        if (handler != null)
        {
          handler(this, e);
        }
      }
    }

    /// <summary>
    /// Sets an item at a specified index
    /// </summary>
    /// <param name="index">The index</param>
    /// <param name="item">The item Value</param>
    protected override void SetItem(int index, ExternalTool item)
    {
      // The replaced item keeps its old Parent reference.
      item.Parent = this;

      base.SetItem(index, item);
    }

    object ICloneable.Clone()
    {
      return this.Clone();
    }

    #endregion Methods
  }
}
