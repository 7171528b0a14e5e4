/*
 * The main application window and its implementation of IApplication. It runs the document
 * lifecycle (new, open, save, confirm close) through virtual Core methods that derived forms
 * override. By default these report no result, so nothing is created, opened or saved. Each
 * outcome resets the dirty flag, updates FileName and raises file events, and the viewers are told
 * about creation and opening. Startup runs in stages: OnFormInitialized loads add-ins, toolbars,
 * view hosts and commands; the first OnVisibleChanged completes initialization; and OnShown
 * handles the command line, updates, add-in notification and the welcome dialog. OnFormClosing
 * runs the close in reverse and clears the exiting flag again if the close is cancelled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Media;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using Cyotek.ApplicationServices.Windows.Forms.Properties;
using Cyotek.ExceptionHandler;
using Cyotek.Win32;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public partial class ApplicationForm : BaseApplicationForm, IApplication, IDirty
  {
    #region Public Events

    /// <summary>
    /// The events are stored in the component's Events list under the static keys. A form with no
    /// subscribers holds no delegate fields.
    /// </summary>
    [Category("Action")]
    public event EventHandler<FormEventArgs> ApplicationFormClosed
    {
      add => Events.AddHandler(_applicationFormClosedEvent, value);
      remove => Events.RemoveHandler(_applicationFormClosedEvent, value);
    }

    [Category("Action")]
    public event EventHandler<FormEventArgs> ApplicationFormLoaded
    {
      add => Events.AddHandler(_applicationFormLoadedEvent, value);
      remove => Events.RemoveHandler(_applicationFormLoadedEvent, value);
    }

    [Category("Action")]
    public event EventHandler FileChanged
    {
      add => Events.AddHandler(_fileChangedEvent, value);
      remove => Events.RemoveHandler(_fileChangedEvent, value);
    }

    [Category("Action")]
    public event EventHandler FileCreated
    {
      add => Events.AddHandler(_fileCreatedEvent, value);
      remove => Events.RemoveHandler(_fileCreatedEvent, value);
    }

    [Category("Property Changed")]
    public event EventHandler FileNameChanged
    {
      add => Events.AddHandler(_fileNameChangedEvent, value);
      remove => Events.RemoveHandler(_fileNameChangedEvent, value);
    }

    [Category("Action")]
    public event EventHandler FileOpened
    {
      add => Events.AddHandler(_fileOpenedEvent, value);
      remove => Events.RemoveHandler(_fileOpenedEvent, value);
    }

    [Category("Action")]
    public event EventHandler FileSaved
    {
      add => Events.AddHandler(_fileSavedEvent, value);
      remove => Events.RemoveHandler(_fileSavedEvent, value);
    }

    [Category("Action")]
    public event EventHandler<OptionDialogInitializationEventArgs> OptionDialogInitializing
    {
      add => Events.AddHandler(_optionDialogInitializingEvent, value);
      remove => Events.RemoveHandler(_optionDialogInitializingEvent, value);
    }

    [Category("Action")]
    public event EventHandler SettingsChanged
    {
      add => Events.AddHandler(_settingsChangedEvent, value);
      remove => Events.RemoveHandler(_settingsChangedEvent, value);
    }

    [Category("Property Changed")]
    public event EventHandler ThemeChanged
    {
      add => Events.AddHandler(_themeChangedEvent, value);
      remove => Events.RemoveHandler(_themeChangedEvent, value);
    }

    [Category("")]
    public event EventHandler<ViewEventArgs> ViewActivated
    {
      add => Events.AddHandler(_viewActivatedEvent, value);
      remove => Events.RemoveHandler(_viewActivatedEvent, value);
    }

    [Category("")]
    public event EventHandler<ViewEventArgs> ViewDeactivated
    {
      add => Events.AddHandler(_viewDeactivatedEvent, value);
      remove => Events.RemoveHandler(_viewDeactivatedEvent, value);
    }

    #endregion Public Events

    #region Public Constructors

    public ApplicationForm()
    {
      // The designer stops after InitializeComponent. In that case _contextMenus stays null and
      // the form never subscribes to the shared form collection.
      InitializeComponent();

      if (this.IsDesignTime())
      {
        return;
      }

      _contextMenus = new ContextMenuStripCollection(this);

      // The shared collection keeps a reference to this form through these handlers. OnFormClosed
      // removes them.
      ApplicationFormCollection.Forms.FormLoaded += Forms_FormLoaded;
      ApplicationFormCollection.Forms.FormClosed += Forms_FormClosed;
    }

    #endregion Public Constructors

    #region Public Properties

    /// <summary>
    /// Overridden only to declare a designer default of false, which matches the value
    /// InitializeComponent sets.
    /// </summary>
    [DefaultValue(false)]
    public override bool AutoSaveLayout
    {
      get => base.AutoSaveLayout;
      set => base.AutoSaveLayout = value;
    }

    /// <summary>
    /// Gets or sets the current filename.
    /// </summary>
    /// <value>
    /// The filename.
    /// </value>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual string FileName
    {
      get => _fileName;
      // Nothing happens when the name is unchanged. A new name updates the document text first and
      // then raises FileNameChanged.
      protected set
      {
        if (_fileName != value)
        {
          _fileName = value;

          this.SetDocumentText();

          // A null or empty name, as for a new or untitled document, never reaches the recently
          // used list or LastOpenedFile.
          if (!string.IsNullOrEmpty(_fileName))
          {
            // The name is passed as the work item's state, so the background update uses the value
            // from the time of the call.
            ThreadPool.QueueUserWorkItem(f => {
              ServiceManager serviceManager = ServiceManager.Current;

              MostRecentlyUsed mru = serviceManager.GetService<MostRecentlyUsed>();

              mru?.Add((string)f);

              serviceManager.Settings.LastOpenedFile = (string)f;
            }, _fileName);
          }

          this.OnFileNameChanged(EventArgs.Empty);
        }
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public MenuStrip MenuStrip => _menuStrip;

    public ImageList SmallImageList => imageList;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public StatusStrip StatusStrip => _statusStrip;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual string StatusText
    {
      get => this._statusLabel.Text;
      // Setting the property goes through SetStatus with the cursor update on, so the wait cursor
      // shows while the text is non-empty.
      set => this.SetStatus(value);
    }

    public ToolTip ToolTip => _toolTip;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual string WelcomeHelpTopic => null;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual string WelcomeSampleFile => null;

    #endregion Public Properties

    #region Private Properties

    ImageList IApplication.ApplicationImages => imageList;

    IMenuCollection IApplication.ContextMenus => ContextMenus;

    /// <summary>
    /// Reads and writes the field directly. An override of the protected Document property is
    /// bypassed through this interface.
    /// </summary>
    object IApplication.Document
    {
      get => _document;
      set => _document = value;
    }

    /// <summary>
    /// Returns the raw field, which can be null after a new file or empty after an untitled open.
    /// </summary>
    string IApplication.FileName => _fileName;

    bool IDirty.IsDirty
    {
      get => _dirty;
      set => _dirty = value;
    }

    Form IApplication.MainForm => this;

    IMenu IApplication.MainMenu => _menuStrip;

    string IApplication.ProductName => System.Windows.Forms.Application.ProductName;

    AppSettings IApplication.Settings => Settings;

    IToolbar IApplication.StatusBar => _statusStrip;

    string IApplication.StatusText
    {
      get => this.StatusText;
      set => this.StatusText = value;
    }

    IToolbarCollection IApplication.Toolbars => ToolStripContainer;

    /// <summary>
    /// Comes straight from the service manager, so it is the same set of viewers that the file and
    /// settings notifications walk.
    /// </summary>
    IViewerManager IApplication.Views => ServiceManager.Current.ViewerManager;

    #endregion Private Properties

    #region Protected Properties

    protected IApplication Application => this;

    protected ICommandLineParser CommandLine => ServiceManager.Current.CommandLine;

    protected ICommandManager CommandManager => ServiceManager.Current.CommandManager;

    protected ContextMenuStripCollection ContextMenus => _contextMenus;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    protected virtual object Document
    {
      get => _document;
      set => _document = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    protected virtual bool IsDirty
    {
      get => _dirty;
      set => _dirty = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    protected IToolbar StatusBar => (IToolbar)StatusStrip;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    protected IToolbarCollection ToolStripContainer
    {
      get => _toolstripContainer;
      set => _toolstripContainer = value;
    }

    #endregion Protected Properties

    #region Public Methods

    /// <summary>
    /// Handed to OnViewActivated(IViewer), which picks the host for the view.
    /// </summary>
    public void ActivateView(IViewer view)
    {
      this.OnViewActivated(view);
    }

    public void ActivateView(string name)
    {
      // The name is looked up in the viewer manager. What happens for an unknown name depends on
      // that indexer.
      this.OnViewActivated(ServiceManager.Current.ViewerManager[name]);
    }

    /// <summary>
    /// The file events are raised while FileName still holds the old name, and the name is cleared
    /// only afterwards. The name change then refreshes the document text again and raises
    /// FileNameChanged.
    /// </summary>
    public virtual void OnNewFile()
    {
      _dirty = false;

      this.OnFileCreated(EventArgs.Empty);
      this.OnFileChanged(EventArgs.Empty);

      this.FileName = null;
    }

    /// <summary>
    /// Unlike OnNewFile, the name is set before FileOpened and FileChanged, so their handlers see
    /// the new file.
    /// </summary>
    public virtual void OnOpenFile(string fileName)
    {
      _dirty = false;

      this.FileName = fileName;

      this.OnFileOpened(EventArgs.Empty);
      this.OnFileChanged(EventArgs.Empty);
    }

    public virtual void OnSaveFile(string fileName)
    {
      _dirty = false;

      this.FileName = fileName;

      this.OnFileSaved(EventArgs.Empty);
    }

    /// <summary>
    /// Returns true only when the file exists and OpenFileCoreAsync reports something other than
    /// None. The status text is cleared in every case, including on errors.
    /// </summary>
    public virtual async Task<bool> OpenFileAsync(string fileName)
    {
      bool result;

      if (File.Exists(fileName))
      {
        try
        {
          OpenFileResult openResult;

          this.SetStatus(string.Format(TranslationProvider.Translate(Resources.ID_OPEN_FORMAT), Path.GetFileName(fileName)));

          openResult = await this.OpenFileCoreAsync(fileName);
          result = openResult != OpenFileResult.None;

          if (result)
          {
            // An Untitled result means the content was loaded without a file to save back to. An
            // empty name makes the form show the new-file title and skips the recently used list.
            if (openResult == OpenFileResult.Untitled)
            {
              fileName = string.Empty;
            }

            this.OnOpenFile(fileName);
          }
        }
        catch (FileNotFoundException)
        {
          result = false;

          if (!ServiceManager.Current.IsApplicationExiting)
          {
            throw;
          }

          MessageWindow.Show(TranslationProvider.Translate(Resources.ID_ERROR_OPEN), string.Format(TranslationProvider.Translate(Resources.ID_ERROR_OPEN_FILENOTFOUND), fileName), TranslationProvider.Translate(Resources.ID_ERROR_OPEN_ACTION), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        catch (Exception ex)
        {
          result = false;

          // While the application is running, the exception propagates to the caller. It is shown
          // to the user only while the application is exiting.
          if (!ServiceManager.Current.IsApplicationExiting)
          {
            throw;
          }

          ExceptionManager.ProcessUserException(ex, TranslationProvider.Translate(Resources.ID_ERROR_OPEN_ACTION), TranslationProvider.Translate(Resources.ID_ERROR_OPEN));
        }
        finally
        {
          this.StatusText = string.Empty;
        }
      }
      else
      {
        // A file that is missing up front gets the same message as one that disappears while
        // opening.
        MessageWindow.Show(TranslationProvider.Translate(Resources.ID_ERROR_OPEN), string.Format(TranslationProvider.Translate(Resources.ID_ERROR_OPEN_FILENOTFOUND), fileName), TranslationProvider.Translate(Resources.ID_ERROR_OPEN_ACTION), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        result = false;
      }

      return result;
    }

    public void ResetStatus()
    {
      this.SetStatus(string.Empty);
    }

    /// <summary>
    /// The single-argument form always turns on the wait cursor for non-empty text.
    /// </summary>
    public void SetStatus(string statusText)
    {
      this.SetStatus(statusText, true);
    }

    public void SetStatus(string statusText, bool updateCursor)
    {
      // Calls from other threads are sent synchronously to the UI thread and run this same method
      // there.
      if (this.InvokeRequired)
      {
        this.Invoke(new Action<string, bool>(this.SetStatus), statusText, updateCursor);
      }
      else
      {
        if (!string.IsNullOrEmpty(statusText))
        {
          int index;

          index = statusText.IndexOf('&');

          if (index != -1)
          {
            // ToolStrip labels treat & as a mnemonic marker. Doubling it displays the character
            // literally, so "Save & Exit" becomes "Save && Exit".
            statusText = statusText.Replace("&", "&&");
          }
        }

        // While the splash screen is up, status goes to it and the form's label and cursor stay
        // untouched.
        if (Cyotek.Windows.Forms.SplashScreen.IsVisible)
        {
          Cyotek.Windows.Forms.SplashScreen.SetStatusMessage(statusText);
        }
        else
        {
          // no point in trying anything if we're going to set the same status twice in a row
          if (_statusLabel.Text != statusText)
          {
            // The wait cursor follows the text: non-empty text with updateCursor true shows it,
            // and clearing the text puts the default cursor back.
            this.UseWaitCursor = updateCursor && !string.IsNullOrEmpty(statusText);

            Cursor.Current = this.UseWaitCursor ? Cursors.WaitCursor : Cursors.Default;

            _statusLabel.Text = statusText;
            // Forces an immediate repaint so the text shows even while the UI thread stays busy
            // with the operation it describes.
            _statusLabel.GetCurrentParent().Refresh();
          }
        }
      }
    }

    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// The explicit IApplication members forward to the protected or public versions, so overriding
    /// those also changes what the interface does.
    /// </summary>
    void IApplication.ActivateView(IViewer view)
    {
      this.ActivateView(view);
    }

    void IApplication.ActivateView(string name)
    {
      this.ActivateView(name);
    }

    bool IApplication.ConfirmCloseFile()
    {
      return this.ConfirmCloseFile();
    }

    void IApplication.DownloadFile(Uri source, string destination)
    {
      this.DownloadFile(source, destination);
    }

    bool IApplication.IsViewActive(IViewer view)
    {
      return this.IsViewActive(view);
    }

    bool IApplication.IsViewActive(string name)
    {
      // The name is resolved through the viewer manager before the view-based check.
      return ((IApplication)this).IsViewActive(((IApplication)this).Views[name]);
    }

    void IApplication.LaunchUri(Uri source)
    {
      this.LaunchUri(source);
    }

    bool IApplication.NewFile()
    {
      return this.NewFile();
    }

    void IApplication.NotifyOptionDialogInitializing(OptionDialogInitializationEventArgs e)
    {
      this.OnOptionDialogInitializing(e);
    }

    /// <summary>
    /// The cache is cleared first so that the reload and the viewer notifications in
    /// OnSettingsReloaded read fresh values, and SettingsChanged is raised last.
    /// </summary>
    void IApplication.NotifySettingsChanged()
    {
      Settings.ClearCache();
      this.OnSettingsReloaded();
      this.OnSettingsChanged(EventArgs.Empty);
    }

    void IApplication.NotifyThemeChanged()
    {
      this.OnThemeChanged(EventArgs.Empty);
    }

    bool IApplication.OpenFile(string fileName)
    {
      // The interface is synchronous, so it blocks until the asynchronous open finishes.
      return this.OpenFileAsync(fileName).GetAwaiter().GetResult();
    }

    void IApplication.ReportException(Exception ex, bool fatal)
    {
      this.ReportException(ex, fatal);
    }

    bool IApplication.SaveFile(string fileName)
    {
      return this.SaveFileAsync(fileName).GetAwaiter().GetResult();
    }

    DialogResult IApplication.ShowExceptionDialog(Exception ex, string action, string description)
    {
      return this.ShowExceptionDialog(ex, action, description);
    }

    /// <summary>
    /// The saved state is applied before the handlers are attached, so restoring it is not saved
    /// straight back.
    /// </summary>
    protected void BindSplitter(Cyotek.Windows.Forms.SplitContainer control)
    {
      this.RestoreSplitterState(control, control.Name);

      control.Expanded += SplitterStateChanged;
      control.SplitterMoved += SplitterStateChanged;
      control.Collapsed += SplitterStateChanged;
    }

    /// <summary>
    /// Called when closing the main form, to determine if other resources can be safely unloaded
    /// </summary>
    /// <returns>Returns <strong>true</strong> if confirmed, otherwise <strong>false</strong>.</returns>
    protected virtual bool ConfirmCloseFile()
    {
      bool result;

      // A null document or a clean one closes without prompting. The properties are read, as a
      // program's form may keep the flag itself (overriding IsDirty).
      if (this.Document == null || !this.IsDirty)
      {
        result = true;
      }
      else
      {
        DialogResult choice;

        choice = MessageWindow.Show(string.Format(TranslationProvider.Translate(Resources.ID_DOCUMENT_CONFIRMSAVE_TEMPLATE), this.DocumentText), Application.ProductName, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

        switch (choice)
        {
          case DialogResult.Yes:
            // Without a file name, the FileSave command is run. Whether the user completed it is
            // judged by the dirty flag afterwards, so a cancelled save dialog leaves the flag set
            // and keeps the document open.
            if (string.IsNullOrEmpty(_fileName))
            {
              this.CommandManager[Commands.Commands.FileSave].Execute(CommandSource.Code);
              result = !this.IsDirty;
            }
            else
            {
              result = this.SaveFileAsync(_fileName).GetAwaiter().GetResult();
            }
            break;

          case DialogResult.No:
            result = true;
            break;

          // Cancel, or closing the prompt, keeps the document open.
          default:
            result = false;
            break;
        }
      }

      return result;
    }

    /// <summary>
    /// Removes the ProgressDialog service only when a service manager exists. This happens during
    /// disposal regardless of how the form was created.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        _components?.Dispose();

        if (ServiceManager.Current != null)
        {
          ServiceManager.Current.RemoveService<ProgressDialog>();
        }

        ContextMenus?.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Blocks the calling thread until the whole download is written to the file.
    /// </summary>
    protected virtual void DownloadFile(Uri uri, string fileName)
    {
      using (WebClient client = new WebClient())
      {
        client.DownloadFile(uri, fileName);
      }
    }

    protected virtual bool IsViewActive(IViewer view)
    {
      IViewHost viewHost;

      // Looks only for a host registered under the view's exact type. The flag matching used by
      // OnViewActivated is not applied here.
      return _viewHosts.TryGetValue(view.Type, out viewHost) && viewHost.IsViewActive(view);
    }

    protected virtual void LaunchUri(Uri uri)
    {
      ProcessHelpers.OpenUrl(uri);
    }

    /// <summary>
    /// Creating a new file runs three checks in order. ConfirmCloseFile may prompt to save, and
    /// NewFileCore must then succeed. Only then does OnNewFile reset the state. Since NewFileCore
    /// returns false by default, a form that does not override it never starts a new document.
    /// </summary>
    protected virtual bool NewFile()
    {
      bool result;

      try
      {
        string text;

        text = TranslationProvider.Translate(Resources.ID_NEWFILE_SHORT);

        this.SetStatus(text);

        // A changed document is offered for saving first; Cancel keeps it.
        result = this.ConfirmCloseFile() && this.NewFileCore();

        if (result)
        {
          this.OnNewFile();
        }
      }
      catch (Exception ex)
      {
        result = false;

        if (!ServiceManager.Current.IsApplicationExiting)
        {
          throw;
        }

        ExceptionManager.ProcessUserException(ex, TranslationProvider.Translate(Resources.ID_ERROR_NEWFILE_ACTION), TranslationProvider.Translate(Resources.ID_ERROR_NEWFILE));
      }
      finally
      {
        this.StatusText = string.Empty;
      }

      return result;
    }

    /// <summary>
    /// Override point for creating the new document. Returning true lets NewFile go on to
    /// OnNewFile.
    /// </summary>
    protected virtual bool NewFileCore()
    {
      return false;
    }

    protected virtual void OnApplicationFormClosed(FormEventArgs e)
    {
      EventHandler<FormEventArgs> handler;

      handler = (EventHandler<FormEventArgs>)Events[_applicationFormClosedEvent];
      handler?.Invoke(this, e);
    }

    protected virtual void OnApplicationFormLoaded(FormEventArgs e)
    {
      EventHandler<FormEventArgs> handler;

      handler = (EventHandler<FormEventArgs>)Events[_applicationFormLoadedEvent];
      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Refreshes the title and clears the status before subscribers run, so they see the updated
    /// state.
    /// </summary>
    protected virtual void OnFileChanged(EventArgs e)
    {
      this.SetDocumentText();
      this.StatusText = string.Empty;

      if (Events[_fileChangedEvent] is EventHandler handler)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Every viewer with an Interface is told before the FileCreated event is raised. A failing
    /// viewer stops the loop while the application is running, and is reported so the loop can
    /// continue during exit.
    /// </summary>
    protected virtual void OnFileCreated(EventArgs e)
    {
      foreach (IViewer viewer in ServiceManager.Current.ViewerManager)
      {
        if (viewer.Interface != null)
        {
          try
          {
            ((IViewerInterface)viewer.Interface).FileCreated();
          }
          catch (Exception ex)
          {
            if (!ServiceManager.Current.IsApplicationExiting)
            {
              throw;
            }

            ExceptionManager.ProcessUserException(ex, Resources.ID_ERROR_GENERAL, string.Format(Resources.ID_ERROR_FILE_CREATED, viewer.Name));
          }
        }
      }

      if (Events[_fileCreatedEvent] is EventHandler handler)
      {
        handler(this, e);
      }
    }

    protected virtual void OnFileNameChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)Events[_fileNameChangedEvent];
      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Each viewer failure here is reported and the loop goes on to the next viewer, whether or not
    /// the application is exiting.
    /// </summary>
    protected virtual void OnFileOpened(EventArgs e)
    {
      foreach (IViewer viewer in ServiceManager.Current.ViewerManager)
      {
        if (viewer.Interface != null)
        {
          try
          {
            ((IViewerInterface)viewer.Interface).FileOpened();
          }
          catch (Exception ex)
          {
            ExceptionManager.ProcessUserException(ex, Resources.ID_ERROR_GENERAL, string.Format(Resources.ID_ERROR_FILE_OPENED, viewer.Name));
          }
        }
      }

      if (Events[_fileOpenedEvent] is EventHandler handler)
      {
        handler(this, e);
      }
    }

    protected virtual void OnFileSaved(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)Events[_fileSavedEvent];
      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Removing the handlers from the shared collection means it no longer refers to this form once
    /// the form is closed.
    /// </summary>
    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      base.OnFormClosed(e);

      ApplicationFormCollection.Forms.FormClosed -= Forms_FormClosed;
      ApplicationFormCollection.Forms.FormLoaded -= Forms_FormLoaded;
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      ServiceManager serviceManager;

      serviceManager = ServiceManager.Current;

      // A close requested before initialization finishes is refused with a beep.
      if (!serviceManager.IsApplicationInitialized)
      {
        SystemSounds.Beep.Play();
        e.Cancel = true;
      }
      else
      {
        // The exiting flag is set before ConfirmCloseFile runs, so errors from a save during close
        // are reported instead of thrown.
        serviceManager.IsApplicationExiting = true;
      }

      base.OnFormClosing(e);

      if (!e.Cancel)
      {
        // The unsaved-changes prompt is shown only if neither the base class nor the
        // initialization check has cancelled the close.
        e.Cancel = !this.ConfirmCloseFile();
      }

      if (!e.Cancel)
      {
        Cyotek.Windows.Forms.Extensions.SaveWindowMetrics(SettingsKey.DefaultSettings, this);
      }
      else
      {
        // A cancelled close clears the exiting flag again so that errors propagate normally while
        // the form stays open.
        serviceManager.IsApplicationExiting = false;
        return;
      }

      // Viewers and commands are disposed, and the form is hidden before the add-ins are disposed.
      serviceManager.ViewerManager.Dispose();
      serviceManager.CommandManager.Dispose();
      this.Hide();
      serviceManager.AddinManager.Dispose();
    }

    /// <summary>
    /// Startup runs in a fixed order: the temp directory, the base initialization and the saved
    /// window size, then add-ins unless skipped on the command line, toolbar menu entries, view
    /// hosts, image lists, command initialization, the session plugin lists, and an initial new
    /// file.
    /// </summary>
    protected override void OnFormInitialized(EventArgs eventArgs)
    {
      ServiceManager serviceManager;
      IApplication application;

      serviceManager = ServiceManager.Current;

      this.CheckTemporaryDirectories();

      base.OnFormInitialized(eventArgs);

      Cyotek.Windows.Forms.Extensions.LoadWindowSize(SettingsKey.DefaultSettings, this);

      application = this.Application;

      if (!this.CommandLine.GetBoolean(Constants.CmdLineOptionSkipAddins))
      {
        serviceManager.AddinManager.Load();

        // Add-in assembly locations are registered as assembly paths only when loading did not
        // start an exit.
        if (!serviceManager.IsApplicationExiting)
        {
          foreach (IAddin addin in serviceManager.AddinManager)
          {
            ServicesApplication.AddAssemblyPath(addin.GetType().Assembly.Location, false);
          }
        }
      }

      if (application.Toolbars != null)
      {
        // Subscribing and then replaying the existing toolbars gives every toolbar a toggle in the
        // menu, whether it was added before or after this point.
        application.Toolbars.ToolbarAdded += ToolbarAdded;

        foreach (IToolbar t in application.Toolbars)
        {
          this.ToolbarAdded(this, new ToolbarEventArgs(t));
        }
      }

      // View hosts must be registered before commands initialize and before NewFile, because the
      // view and file notifications look up hosts in _viewHosts.
      this.RegisterViewHosts(this);

      this.AssignImageLists(this);

      ((CommandManager)serviceManager.CommandManager).InvokeInitialize(StartupMode.Form);

      LoadCommandCategories();

      this.NewFile();
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // Moves the toolbar container to the front of the form's z-order and then lays out its
      // toolbars.
      if (ToolStripContainer is CommandToolStripContainer container)
      {
        this.Controls.SetChildIndex(container, 0);
        container.LayoutToolbars();
      }
    }

    /// <summary>
    /// Built-in categories are added first, so subscribers to OptionDialogInitializing see them and
    /// can change them.
    /// </summary>
    protected virtual void OnOptionDialogInitializing(OptionDialogInitializationEventArgs e)
    {
      string name;

      name = e.Name;

      switch (name)
      {
        case Constants.OptionDialogPanelKeySettings:
          EmbedOptionPanels(e.Categories);
          break;

        case Constants.OptionDialogPanelKeyDetailed:
          // The add-in manager page becomes the first category when others exist, and is appended
          // when the list is empty.
          if (e.Categories.Count > 0)
          {
            e.Categories.Insert(0, typeof(AddinManagerEditor), TranslationProvider.Translate(Resources.ID_OPTIONS_ADDINMANAGER), Resources.default_addin_16x);
          }
          else
          {
            e.Categories.Add(typeof(AddinManagerEditor), TranslationProvider.Translate(Resources.ID_OPTIONS_ADDINMANAGER), Resources.default_addin_16x);
          }
          break;
      }

      if (Events[_optionDialogInitializingEvent] is EventHandler<OptionDialogInitializationEventArgs> handler)
      {
        handler(this, e);
      }
    }

    protected virtual void OnSettingsChanged(EventArgs e)
    {
      if (Events[_settingsChangedEvent] is EventHandler handler)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Checks the temp directory again in case TempPath changed, and tells every viewer. A viewer
    /// failure is reported and does not stop the loop.
    /// </summary>
    protected override void OnSettingsReloaded()
    {
      this.CheckTemporaryDirectories();

      foreach (IViewer viewer in ServiceManager.Current.ViewerManager)
      {
        try
        {
          ((IViewerInterface)viewer.Interface).SettingsChanged();
        }
        catch (Exception ex)
        {
          ExceptionManager.ProcessUserException(ex, Resources.ID_ERROR_SETTINGS, string.Format(Resources.ID_ERROR_SETTINGS_ACTION, viewer.Name));
        }
      }

      base.OnSettingsReloaded();
    }

    /// <summary>
    /// Runs once the window is shown. The splash screen is closed and the form is activated twice
    /// around a Win32 activation so it comes to the foreground.
    /// </summary>
    protected override async void OnShown(EventArgs e)
    {
      base.OnShown(e);

      if (this.IsDesignTime())
      {
        return;
      }

      if (SplashScreen.IsVisible)
      {
        SplashScreen.Close();
        this.Activate();
        Cyotek.Win32.Win32Interop.ActivateWindow(this.Handle);
        this.Activate();
      }

      if (ServiceManager.Current != null)
      {
        // Files from the command line are opened before the update check, the add-in notification
        // and the welcome dialog, and focus is set last.
        await this.ProcessCommandLineAsync();

        this.CheckForUpdates();

        NotifyAddins();

        this.ShowWelcomeDialog();
      }

      this.FocusView();
    }

    protected override void OnThemeChanged(EventArgs e)
    {
      base.OnThemeChanged(e);

      if (Events[_themeChangedEvent] is EventHandler handler)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// An exact type match is tried first. Otherwise the first host, in dictionary order, whose key
    /// flags are all contained in the view's type is used. For example, a view whose type combines
    /// Document with another flag goes to the Document host when no host is registered under the
    /// combined value. With no match, nothing happens.
    /// </summary>
    protected virtual void OnViewActivated(IViewer view)
    {
      IViewHost viewHost;

      if (_viewHosts.TryGetValue(view.Type, out viewHost))
      {
        HandleViewActivated(viewHost, view);
      }
      else
      {
        foreach (KeyValuePair<ViewerType, IViewHost> pair in _viewHosts)
        {
          if ((view.Type & pair.Key) == pair.Key)
          {
            this.HandleViewActivated(pair.Value, view);
            break;
          }
        }
      }
    }

    protected virtual void OnViewActivated(ViewEventArgs e)
    {
      EventHandler<ViewEventArgs> handler;

      handler = (EventHandler<ViewEventArgs>)Events[_viewActivatedEvent];
      handler?.Invoke(this, e);
    }

    protected virtual void OnViewDeactivated(ViewEventArgs e)
    {
      EventHandler<ViewEventArgs> handler;

      handler = (EventHandler<ViewEventArgs>)Events[_viewDeactivatedEvent];
      handler?.Invoke(this, e);
    }

    /// <summary>
    /// Initialization finishes on the first visibility change after which IsApplicationInitialized
    /// is still false. The window state is restored and every command and viewer is told, and the
    /// flag then prevents this from running again.
    /// </summary>
    protected override void OnVisibleChanged(EventArgs e)
    {
      base.OnVisibleChanged(e);

      if (!this.IsDesignTime() && !ServiceManager.Current.IsApplicationInitialized)
      {
        if (SettingsKey.DefaultSettings != null)
        {
          Cyotek.Windows.Forms.Extensions.LoadWindowState(SettingsKey.DefaultSettings, this);
        }

        foreach (IAction command in ServiceManager.Current.CommandManager.Commands)
        {
          command.InitializationComplete();
        }

        foreach (IViewer viewer in ServiceManager.Current.ViewerManager.Viewers)
        {
          viewer.InitializationComplete();
        }

        ServiceManager.Current.IsApplicationInitialized = true;
      }
    }

    /// <summary>
    /// Override point for reading the file. The default None makes OpenFileAsync report failure and
    /// leaves the form's state unchanged.
    /// </summary>
    protected virtual Task<OpenFileResult> OpenFileCoreAsync(string fileName)
    {
      return Task.FromResult(OpenFileResult.None);
    }

    /// <summary>
    /// Nothing is opened when the no-file option is given. Otherwise every file on the command line
    /// is tried. The last opened file is reopened only when none of them succeeded, auto-open is on
    /// and that file still exists.
    /// </summary>
    protected virtual async Task ProcessCommandLineAsync()
    {
      if (!this.CommandLine.GetBoolean(Constants.CmdLineOptionNoFile))
      {
        AppSettings settings;
        bool openedFile;

        settings = this.Settings;
        openedFile = false;

        foreach (string fileName in this.CommandLine.Files)
        {
          if (await this.OpenFileAsync(fileName))
          {
            openedFile = true;
          }
        }

        if (!openedFile)
        {
          string lastFileName;

          lastFileName = settings.LastOpenedFile;

          if (settings.AutoOpenLastFile
              && !string.IsNullOrEmpty(lastFileName)
              && File.Exists(lastFileName))
          {
            await this.OpenFileAsync(lastFileName);
          }
        }
      }
    }

    protected void ReportException(Exception ex, bool fatal)
    {
      ExceptionManager.SendException(ex, fatal);
    }

    /// <summary>
    /// An empty name returns false without saving, and the finally block still clears the status.
    /// An existing file is backed up before the save when backups are enabled, with MaximumBackups
    /// passed as the limit.
    /// </summary>
    protected virtual async Task<bool> SaveFileAsync(string fileName)
    {
      bool result;

      try
      {
        AppSettings settings;

        if (string.IsNullOrEmpty(fileName))
        {
          return false;
        }

        this.SetStatus(string.Format(TranslationProvider.Translate(Resources.ID_SAVE_FORMAT), Path.GetFileName(fileName)));

        settings = this.Settings;

        if (File.Exists(fileName)
            && settings.SaveBackups)
        {
          Cyotek.IO.File.BackupFile(fileName, settings.MaximumBackups, false);
        }

        result = await this.SaveFileCoreAsync(fileName);

        if (result)
        {
          this.OnSaveFile(fileName);
        }
      }
      catch (Exception ex)
      {
        result = false;

        if (!ServiceManager.Current.IsApplicationExiting)
        {
          throw;
        }

        ExceptionManager.ProcessUserException(ex, TranslationProvider.Translate(Resources.ID_ERROR_SAVE_ACTION), TranslationProvider.Translate(Resources.ID_ERROR_SAVE));
      }
      finally
      {
        this.StatusText = string.Empty;
      }

      return result;
    }

    /// <summary>
    /// Override point for writing the file. The default false means OnSaveFile is never called and
    /// the dirty flag is kept.
    /// </summary>
    protected virtual Task<bool> SaveFileCoreAsync(string fileName)
    {
      return Task.FromResult(false);
    }

    /// <summary>
    /// Sets the enabled state of the menu strip, each top-level menu item and each toolbar reached
    /// through the service manager's application.
    /// </summary>
    protected virtual void SetControlState(bool enabled)
    {
      CommandMenuStrip menu;

      menu = _menuStrip;
      menu.Enabled = enabled;

      IApplication app;

      app = ServiceManager.Current.Application;

      foreach (IMenu menuItem in app.MainMenu.MenuItems)
      {
        menuItem.Enabled = enabled;
      }

      foreach (IToolbar toolbar in app.Toolbars)
      {
        toolbar.Enabled = enabled;
      }
    }

    /// <summary>
    /// The title shows the file name without its folder, so C:\docs\a.txt shows as a.txt, and the
    /// translated new-file text when there is no name.
    /// </summary>
    protected virtual void SetDocumentText()
    {
      if (!this.AutoUpdateDocumentText)
      {
        return;
      }

      this.DocumentText = string.IsNullOrEmpty(_fileName) ? TranslationProvider.Translate(Resources.ID_NEWFILE) : Path.GetFileName(_fileName);
    }

    /// <summary>
    /// Always returns DialogResult.None, because the user's response in the exception handler is
    /// not passed back.
    /// </summary>
    protected DialogResult ShowExceptionDialog(Exception ex, string action, string description)
    {
      ExceptionManager.ProcessUserException(ex, action, description);

      return DialogResult.None;
    }

    protected override void ShowUpdateBanner(Cyotek.ApplicationServices.UpdateCheck result)
    {
      base.ShowUpdateBanner(result);

      // Adds the update notice as a status bar hyperlink to the update's information address.
      StatusBar.AddHyperlink(result.InformationUri.OriginalString, TranslationProvider.TranslateFormat(Resources.ID_AVAILABLE_UPDATE, result.UpdateVersion));
    }

    /// <summary>
    /// The command is fetched by its type, so T must be the exact type registered with the command
    /// manager.
    /// </summary>
    protected void UpdateFileCommandFilter<T>(string filter, string defaultExtension)
      where T : Cyotek.ApplicationServices.Commands.FileCommand
    {
      T command;

      command = (T)this.CommandManager[typeof(T)];
      command.Filter = filter;
      command.DefaultExtension = defaultExtension;
    }

    #endregion Private Methods
  }
}
