/*
 * Abstract application core that creates its services lazily: command bars, documents, windows,
 * settings, configuration and logs each come from a protected Get* factory on first read and are
 * cached in a field. The constructor registers the instance in the type injector as IApplication
 * and makes it the static Current. Hosts report lifecycle changes through the Notify* methods.
 * These update the active document, window and tool window before raising the public events, so
 * handlers already see the new state. Open, Quit and Restart coordinate documents, recent files
 * and settings, and a stack of status messages drives the status label.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using Cyotek.Web;

namespace Cyotek.ApplicationServices
{
  /// <summary>
  /// Base of the generation B applications (Windows Forms and console): holds the configuration,
  /// settings, documents, windows and command bars, raises the application events and routes the
  /// Notify* calls of the collections to the overridable On* methods.
  /// </summary>
  public abstract class Application : Component, IApplication
  {
    #region Fields

    /// <summary>
    /// Set by every constructor, so the most recently constructed instance wins; only Dispose of
    /// that same instance clears it.
    /// </summary>
    private static Application _current;

    private ICommandBars _commandBars;

    private ICommandLineArguments _commandLine;

    private IApplicationConfiguration _configuration;

    private readonly TypeInjector _container;

    private ICommandBars _contextMenus;

    private IDocument _activeDocument;

    private IWindow _activeToolWindow;

    private IWindowComponent _activeWindow;

    private IDocuments _documents;

    private IExternalToolCollection _externalTools;

    private string _helpFileName;

    private Uri _helpUri;

    /// <summary>
    /// Makes extension initialization in NotifyLoadAllCommandbarsRequest run once, even when the
    /// request is raised repeatedly.
    /// </summary>
    private bool _extensionsInitialized;

    /// <summary>
    /// True from the start of Quit; reset to false only when the quit is cancelled.
    /// </summary>
    private bool _isQuitting;

    private ILogCollection _logs;

    private ICommandBarItems _menuItems;

    private PackageManager _packageManager;

    private ICollection<string> _recentFiles;

    private ICollection<string> _recentFolders;

    private IApplicationSettings _settings;

    private readonly StartupMode _startupMode;

    /// <summary>
    /// The top entry is the message shown. PushStatusMessage and PopStatusMessage nest messages,
    /// and SetStatusMessage and ClearStatusMessage replace the whole stack.
    /// </summary>
    private readonly Stack<string> _statusMessages;

    private ICommandBarItems _statusItems;

    private IWindows _windows;

    #endregion

    #region Constructors

    protected Application(StartupMode startupMode, TypeInjector container)
    {
      _startupMode = startupMode;
      // A null container is replaced by a new one, so Resolve and Register always have a target.
      _container = container ?? new TypeInjector();
      _statusMessages = new Stack<string>();
      _container.Register<IApplication>(this);
      _current = this;
    }

    #endregion

    #region Events

    public event EventHandler Activated;

    public event EventHandler<ActiveDocumentChangedEventArgs> ActiveDocumentChanged;

    public event EventHandler<WindowComponentEventArgs> ActiveWindowChanged;

    public event EventHandler<ActiveWindowChangingEventArgs> ActiveWindowChanging;

    public event EventHandler Deactivate;

    public event EventHandler<DocumentEventArgs> DocumentActivated;

    public event EventHandler<DocumentEventArgs> DocumentChanged;

    public event EventHandler<DocumentEventArgs> DocumentClosed;

    public event EventHandler<DocumentClosingCancelEventArgs> DocumentClosing;

    public event EventHandler<DocumentEventArgs> DocumentOpened;

    public event EventHandler<DocumentCancelEventArgs> DocumentOpening;

    public event EventHandler<DocumentEventArgs> DocumentSaved;

    public event EventHandler InitializingLayout;

    public event EventHandler LoadAllCommandbarsRequest;

    public event EventHandler OptionsChanged;

    public event EventHandler OptionsOpening;

    public event CancelEventHandler Quitting;

    public event EventHandler ShuttingDown;

    public event EventHandler<WindowEventArgs> WindowActivated;

    public event EventHandler<WindowEventArgs> WindowClosed;

    public event EventHandler<WindowCancelEventArgs> WindowClosing;

    public event EventHandler<WindowEventArgs> WindowOpened;

    public event EventHandler<WindowCancelEventArgs> WindowOpening;

    #endregion

    #region Properties

    public static Application Current => _current;

    /// <summary>
    /// Compared by reference, so assigning the same instance again raises nothing. A change raises
    /// ActiveDocumentChanged, plus DocumentActivated when the new value is not null.
    /// </summary>
    public IDocument ActiveDocument
    {
      get { return _activeDocument; }
      set
      {
        IDocument previous;

        previous = _activeDocument;

        if (!ReferenceEquals(previous, value))
        {
          _activeDocument = value;
          this.OnActiveDocumentChanged(new ActiveDocumentChangedEventArgs(value, previous));
        }
      }
    }

    public IWindow ActiveToolWindow
    {
      get { return _activeToolWindow; }
      // Assigning here raises no event, unlike ActiveWindow.
      set { _activeToolWindow = value; }
    }

    /// <summary>
    /// Order matters: Changing fires while the old value is still stored, then the field is set. A
    /// tool window is stored directly and raises WindowActivated. A document goes through
    /// ActiveDocument so its own events fire. ActiveWindowChanged comes last. Setting null raises
    /// Changing and Changed but leaves ActiveToolWindow and ActiveDocument as they were.
    /// </summary>
    public IWindowComponent ActiveWindow
    {
      get { return _activeWindow; }
      set
      {
        if (!ReferenceEquals(_activeWindow, value))
        {
          this.NotifyActiveWindowChanging(new ActiveWindowChangingEventArgs(_activeWindow, value));
          _activeWindow = value;

          if (value is IWindow window)
          {
            _activeToolWindow = window;
            this.WindowActivated?.Invoke(this, new WindowEventArgs(window));
          }
          else if (value is IDocument document)
          {
            this.ActiveDocument = document;
          }

          this.ActiveWindowChanged?.Invoke(this, new WindowComponentEventArgs(value));
        }
      }
    }

    public string ApplicationName => AssemblyHelpers.GetProductName();

    public IApplicationSettings ApplicationSettings => this.Settings;

    /// <summary>
    /// Recomputed on each read, like Version, ProductCode and ExecutablePath; only the service
    /// properties are cached.
    /// </summary>
    public string BuildCode => this.GetBuildCode();

    /// <summary>
    /// A factory that returns null is not cached, so it runs again on the next read.
    /// </summary>
    public ICommandBars CommandBars => _commandBars ?? (_commandBars = this.GetCommandBars());

    public ICommandLineArguments CommandLine => _commandLine ?? (_commandLine = this.GetCommandLine());

    public IApplicationConfiguration Configuration => _configuration ?? (_configuration = this.GetConfiguration());

    public ICommandBars ContextMenus => _contextMenus ?? (_contextMenus = this.GetContextMenus());

    public IDocuments Documents => _documents ?? (_documents = this.GetDocuments());

    public string ExecutablePath => this.GetExecutablePath();

    public IExternalToolCollection ExternalTools
    {
      get { return _externalTools; }
      protected set { _externalTools = value; }
    }

    public string HelpFileName
    {
      get { return _helpFileName ?? (_helpFileName = this.GetHelpFileName()); }
      // Assigning null makes the next read call GetHelpFileName again.
      set { _helpFileName = value; }
    }

    public Uri HelpUri
    {
      get { return _helpUri ?? (_helpUri = this.GetHelpUri()); }
      set { _helpUri = value; }
    }

    public bool IsQuitting => _isQuitting;

    public ILogCollection Logs => _logs ?? (_logs = this.GetLogs());

    public ICommandBarItems MenuItems => _menuItems ?? (_menuItems = this.GetMenuItems());

    public PackageManager PackageManager => _packageManager ?? (_packageManager = this.GetPackageManager());

    public string ProductCode => this.GetProductCode();

    public ICollection<string> RecentFiles => _recentFiles ?? (_recentFiles = this.GetRecentFiles());

    public ICollection<string> RecentFolders => _recentFolders ?? (_recentFolders = this.GetRecentFolders());

    public IApplicationSettings Settings => _settings ?? (_settings = this.GetSettings());

    public StartupMode StartupMode => _startupMode;

    /// <summary>
    /// Directory of ExecutablePath, e.g. C:\App\tool.exe gives C:\App.
    /// </summary>
    public string StartupPath => Path.GetDirectoryName(this.ExecutablePath);

    public ICommandBarItems StatusItems => _statusItems ?? (_statusItems = this.GetStatusItems());

    public Version Version => this.GetVersion();

    public IWindows Windows => _windows ?? (_windows = this.GetWindows());

    protected abstract object ApplicationWindow { get; }

    protected TypeInjector Container => _container;

    protected virtual byte[] PublicKey => null;

    /// <summary>
    /// Looks up the status item under the key "statusLabel"; when the key is absent this is null
    /// and status messages are not displayed.
    /// </summary>
    protected object StatusMessageItem
    {
      get
      {
        ICommandBarItem item;

        return this.StatusItems.TryGetValue("statusLabel", out item) ? item : null;
      }
    }

    object IApplication.ApplicationWindow => this.ApplicationWindow;

    #endregion

    #region Methods

    public void ClearStatusMessage()
    {
      _statusMessages.Clear();
      this.ApplyStatusMessage(null);
    }

    public void ConfigureOptions()
    {
      this.ConfigureOptions(Guid.Empty);
    }

    public abstract void ConfigureOptions(Guid defaultCategory);

    public string ExpandString(string data)
    {
      // Null or empty input is returned unchanged. The two placeholders are replaced
      // case-sensitively first, then environment variables expand. E.g. "$(StartupPath)\plugins"
      // with StartupPath C:\App gives C:\App\plugins.
      return string.IsNullOrEmpty(data) ? data : Environment.ExpandEnvironmentVariables(data.Replace("$(StartupPath)", this.StartupPath).Replace("$(UserDataPath)", this.Configuration.UserDataPath));
    }

    public string GetDocumentSaveFileName(IDocument document, SaveOption saveOption)
    {
      return this.GetDocumentSaveFileName(document, saveOption, out IFileType _, out FileTypeFilterOption _);
    }

    string IApplication.GetDocumentSaveFileName(IDocument document, SaveOption saveOption, out IFileType fileType, out FileTypeFilterOption filterOption)
    {
      return this.GetDocumentSaveFileName(document, saveOption, out fileType, out filterOption);
    }

    public string GetLocalizedString(string value)
    {
      return TranslationProvider.Translate(value);
    }

    /// <summary>
    /// Translates first, then puts '&amp;' before the first case-sensitive match of the accelerator
    /// in the translated text. E.g. "Save As" with 'A' gives "Save &amp;As"; with no match the text
    /// is returned unchanged.
    /// </summary>
    public string GetLocalizedString(string value, char accelerator)
    {
      string result;
      int index;

      result = this.GetLocalizedString(value);
      index = result.IndexOf(accelerator);

      return index == -1 ? result : result.Insert(index, "&");
    }

    public abstract void Hide();

    public void LaunchUri(Uri uri)
    {
      this.LaunchUri(uri, LaunchUriOption.Default);
    }

    public abstract void LaunchUri(Uri uri, LaunchUriOption options);

    public void NotifyActivated(EventArgs e)
    {
      this.OnActivated(e);
    }

    public void NotifyActiveWindowChanging(ActiveWindowChangingEventArgs e)
    {
      this.ActiveWindowChanging?.Invoke(this, e);
    }

    public void NotifyDectivated(EventArgs e)
    {
      this.Deactivate?.Invoke(this, e);
    }

    public void NotifyDocumentChanged(DocumentEventArgs e)
    {
      this.DocumentChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Clearing through ActiveDocument raises ActiveDocumentChanged with null. _activeWindow is
    /// cleared directly, so neither ActiveWindowChanging nor ActiveWindowChanged fires for it.
    /// </summary>
    public void NotifyDocumentClosed(DocumentEventArgs e)
    {
      if (ReferenceEquals(_activeDocument, e.Document))
      {
        this.ActiveDocument = null;
      }

      if (ReferenceEquals(_activeWindow, e.Document))
      {
        _activeWindow = null;
      }

      this.DocumentClosed?.Invoke(this, e);
    }

    public void NotifyDocumentClosing(DocumentClosingCancelEventArgs e)
    {
      this.OnDocumentClosing(e);
    }

    public void NotifyDocumentOpened(DocumentEventArgs e)
    {
      this.OnDocumentOpened(e);
    }

    public void NotifyDocumentOpening(DocumentCancelEventArgs e)
    {
      this.DocumentOpening?.Invoke(this, e);
    }

    /// <summary>
    /// A document without a path, such as a new unsaved one, is not added to the recent files;
    /// DocumentSaved is raised either way.
    /// </summary>
    public void NotifyDocumentSave(DocumentEventArgs e)
    {
      if (!string.IsNullOrEmpty(e.Document.FullPath))
      {
        this.AddRecentFile(e.Document.FullPath);
      }

      this.DocumentSaved?.Invoke(this, e);
    }

    public void NotifyInitializingLayout(EventArgs e)
    {
      this.InitializingLayout?.Invoke(this, e);
    }

    public void NotifyLoadAllCommandbarsRequest()
    {
      // The extensions the packages registered start once the standard menus exist, so they can
      // add their own command bars and menu items.
      if (!_extensionsInitialized)
      {
        _extensionsInitialized = true;

        // ToList takes a snapshot, so an extension that changes the registry during Initialize
        // does not break the loop.
        foreach (IExtension extension in this.Configuration.ExtensionRegistry.ToList())
        {
          extension.Initialize(_startupMode);
        }
      }

      // Raised on every call, including after extensions are already initialized.
      this.LoadAllCommandbarsRequest?.Invoke(this, EventArgs.Empty);
    }

    public void NotifyOptionsChanged(EventArgs e)
    {
      this.OnOptionsChanged(e);
    }

    public void NotifyOptionsOpening(EventArgs e)
    {
      this.OnOptionsOpening(e);
    }

    public void NotifyStartupComplete()
    {
      this.OnStartupComplete();
    }

    public void NotifyWindowClosed(WindowEventArgs e)
    {
      // Cleared directly without raising ActiveWindowChanging or ActiveWindowChanged, as in
      // NotifyDocumentClosed.
      if (ReferenceEquals(_activeToolWindow, e.Window))
      {
        _activeToolWindow = null;
      }

      if (ReferenceEquals(_activeWindow, e.Window))
      {
        _activeWindow = null;
      }

      this.WindowClosed?.Invoke(this, e);
    }

    public void NotifyWindowClosing(WindowCancelEventArgs e)
    {
      this.WindowClosing?.Invoke(this, e);
    }

    public void NotifyWindowOpened(WindowEventArgs e)
    {
      this.OnWindowOpened(e);
    }

    public void NotifyWindowOpening(WindowCancelEventArgs e)
    {
      this.WindowOpening?.Invoke(this, e);
    }

    /// <summary>
    /// Returns null when no file type reads the file, when Load returns null or not Loaded, or when
    /// the document fails to load its content. Otherwise it returns the existing or newly added
    /// document.
    /// </summary>
    public virtual IDocument Open(string fileName)
    {
      IFileType fileType;
      IDocument document;

      // Normalised to a full path so a relative name matches an open document; that match ignores
      // case.
      fileName = Path.GetFullPath(fileName);
      document = this.Documents.FirstOrDefault(d => string.Equals(d.FullPath, fileName, StringComparison.OrdinalIgnoreCase));

      // A file that is already open is brought forward instead of being loaded a second time.
      if (document != null)
      {
        document.Activate();
      }
      else
      {
        fileType = this.Configuration.FileTypeRegistry.GetPreferredReadFileType(fileName);

        if (fileType != null)
        {
          FileTypeLoadResult result;

          result = fileType.Load(fileName, null);

          if (result != null && result.Result == OpenFileResult.Loaded)
          {
            SerializationContext context;

            // A document supplied by the file type is used as it is. Otherwise one is created for
            // the result's document type, or for the file type's default when that type is
            // Guid.Empty.
            document = result.Document ?? this.Documents.Create(result.DocumentType != Guid.Empty ? result.DocumentType : fileType.DefaultDocumentType);
            context = new SerializationContext(fileType, null, fileName);

            // A supplied document skips Load because it is already filled; a created one must load
            // from the result's context.
            if (result.Document != null || document.Load(context, result.Context))
            {
              document.SerializationContext = context;
              document.FullPath = fileName;
              // A freshly loaded document is marked clean before being added, so handlers of the
              // add see no unsaved changes.
              document.IsDirty = false;
              this.Documents.Add(document);
              this.AddRecentFile(fileName);
            }
            else
            {
              // The failed document was never added to Documents, so it is disposed here and null
              // is returned.
              document.Dispose();
              document = null;
            }
          }
        }
      }

      return document;
    }

    public virtual IDocument OpenWith(string fileName)
    {
      return this.Open(fileName);
    }

    public void PopStatusMessage()
    {
      // Popping an empty stack is skipped; the label is then cleared because nothing remains to
      // show.
      if (_statusMessages.Count != 0)
      {
        _statusMessages.Pop();
      }

      // Shows the message beneath the popped one, restoring the text that was shown before the
      // matching push.
      this.ApplyStatusMessage(_statusMessages.Count != 0 ? _statusMessages.Peek() : null);
    }

    public void PushStatusMessage(string message)
    {
      _statusMessages.Push(message);
      this.ApplyStatusMessage(message);
    }

    /// <summary>
    /// Returns true when the application goes on to shut down. A cancel from a Quitting handler or
    /// a refusal in CloseAll stops the quit and resets IsQuitting.
    /// </summary>
    public bool Quit()
    {
      CancelEventArgs e;

      e = new CancelEventArgs();
      // Set before Quitting is raised, so handlers and document closing already see IsQuitting as
      // true.
      _isQuitting = true;

      this.Quitting?.Invoke(this, e);

      if (!e.Cancel)
      {
        // CloseAll with Ask lets the user keep documents open; a false result cancels the quit.
        e.Cancel = !this.Documents.CloseAll(SaveChanges.Ask);
      }

      if (!e.Cancel)
      {
        this.ShuttingDown?.Invoke(this, EventArgs.Empty);
        // Settings are saved after ShuttingDown handlers run, so changes they make are written,
        // and before OnQuit.
        this.Settings.Save();
        this.OnQuit();
      }
      else
      {
        _isQuitting = false;
      }

      return !e.Cancel;
    }

    public T Resolve<T>()
    {
      return _container.Resolve<T>();
    }

    public T Resolve<T>(Type type)
    {
      return (T)_container.Resolve(type);
    }

    public void Restart()
    {
      // OnRestart runs only after a successful quit, so a cancelled quit also cancels the restart.
      if (this.Quit())
      {
        this.OnRestart();
      }
    }

    public void RunCommand(string name)
    {
      this.RunCommand(name, Commands.Command.EmptyArguments);
    }

    public void RunCommand(string name, params object[] arguments)
    {
      ICommand command;

      command = this.Configuration.CommandRegistry.GetCommand(name);

      // An unknown name throws, but a command that fails Validate is skipped without any error.
      if (command == null)
      {
        throw new KeyNotFoundException(string.Format("Command '{0}' not found.", name));
      }

      if (command.Validate())
      {
        command.Execute(CommandSource.Code, arguments);
      }
    }

    public void SetStatusMessage(string message)
    {
      // Replaces the whole stack, so a later pop clears the label instead of returning to older
      // messages.
      _statusMessages.Clear();
      _statusMessages.Push(message);
      this.ApplyStatusMessage(message);
    }

    public abstract void Show();

    public void ShowHelp()
    {
      this.ShowHelp((IHelpLink)null);
    }

    public void ShowHelp(string topic)
    {
      this.ShowHelp(new HelpLink { HelpTopic = topic });
    }

    public abstract void ShowHelp(IHelpLink help);

    /// <summary>
    /// Removing before adding turns a repeated file into a single entry at the end rather than a
    /// duplicate.
    /// </summary>
    protected virtual void AddRecentFile(string fileName)
    {
      this.RecentFiles.Remove(fileName);
      this.RecentFiles.Add(fileName);
    }

    protected virtual void ApplyStatusMessage(string message)
    {
      if (this.StatusMessageItem is ICommandBarItem item)
      {
        item.Text = message;
      }
    }

    protected override void Dispose(bool disposing)
    {
      // Only the instance that is Current clears it, so disposing an older instance leaves a newer
      // one in place.
      if (disposing && ReferenceEquals(_current, this))
      {
        _current = null;
      }

      base.Dispose(disposing);
    }

    protected virtual string GetBuildCode()
    {
      return this.GetVersion().Build.ToString();
    }

    protected abstract ICommandBars GetCommandBars();

    protected virtual ICommandLineArguments GetCommandLine()
    {
      return new CommandLineTokenizer();
    }

    protected virtual IApplicationConfiguration GetConfiguration()
    {
      ApplicationConfiguration result;

      result = new ApplicationConfiguration(this);

      // Settings, caches and layouts are written into the user data folder.
      Directory.CreateDirectory(result.UserDataPath);

      return result;
    }

    protected abstract ICommandBars GetContextMenus();

    protected abstract IDocuments GetDocuments();

    protected abstract string GetDocumentSaveFileName(IDocument document, SaveOption saveOption, out IFileType fileType, out FileTypeFilterOption filterOption);

    protected abstract string GetExecutablePath();

    protected virtual string GetHelpFileName()
    {
      // Help file sits beside the executable with a .chm extension, e.g. C:\App\tool.exe gives
      // C:\App\tool.chm.
      return Path.ChangeExtension(this.ExecutablePath, ".chm");
    }

    protected virtual Uri GetHelpUri()
    {
      return new Uri(CyotekUri.GetProductHelpUri(this.ProductCode));
    }

    protected virtual ILogCollection GetLogs()
    {
      LogCollection result;

      // Output, Error and Debug logs are created up front.
      result = new LogCollection();
      result.Add(LogNames.Output);
      result.Add(LogNames.Error);
      result.Add(LogNames.Debug);

      return result;
    }

    protected abstract ICommandBarItems GetMenuItems();

    protected abstract PackageManager GetPackageManager();

    protected virtual string GetProductCode()
    {
      return AssemblyHelpers.GetProductCode();
    }

    protected abstract ICollection<string> GetRecentFiles();

    protected abstract ICollection<string> GetRecentFolders();

    protected virtual IApplicationSettings GetSettings()
    {
      return new ApplicationSettings(this.GetSettingsStore());
    }

    protected virtual SettingsKey GetSettingsStore()
    {
      // SettingsKey.DefaultSettings takes priority. Otherwise settings go to settings.ini in the
      // user data folder, and reading Configuration here also creates that folder.
      return SettingsKey.DefaultSettings ?? new IniSettingsStore(this.Configuration.GetUserDataFileName("settings.ini"));
    }

    protected abstract ICommandBarItems GetStatusItems();

    protected virtual Version GetVersion()
    {
      return AssemblyHelpers.GetProductVersion();
    }

    protected abstract IWindows GetWindows();

    protected virtual void OnActivated(EventArgs e)
    {
      this.Activated?.Invoke(this, e);
    }

    /// <summary>
    /// Overrides must call the base method, or ActiveDocumentChanged and DocumentActivated stop
    /// firing.
    /// </summary>
    protected virtual void OnActiveDocumentChanged(ActiveDocumentChangedEventArgs e)
    {
      this.ActiveDocumentChanged?.Invoke(this, e);

      if (e.Document != null)
      {
        this.DocumentActivated?.Invoke(this, new DocumentEventArgs(e.Document));
      }
    }

    protected virtual void OnDocumentClosing(DocumentClosingCancelEventArgs e)
    {
      this.DocumentClosing?.Invoke(this, e);
    }

    protected virtual void OnDocumentOpened(DocumentEventArgs e)
    {
      this.DocumentOpened?.Invoke(this, e);
    }

    protected virtual void OnOptionsChanged(EventArgs e)
    {
      this.OptionsChanged?.Invoke(this, e);
    }

    protected virtual void OnOptionsOpening(EventArgs e)
    {
      this.OptionsOpening?.Invoke(this, e);
    }

    /// <summary>
    /// Empty hook, run after settings are saved when a quit is not cancelled.
    /// </summary>
    protected virtual void OnQuit()
    {
    }

    protected abstract void OnRestart();

    protected virtual void OnStartupComplete()
    {
    }

    protected virtual void OnWindowOpened(WindowEventArgs e)
    {
      this.WindowOpened?.Invoke(this, e);
    }

    #endregion
  }
}
