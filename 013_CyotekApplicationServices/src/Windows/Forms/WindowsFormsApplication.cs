/*
 * Hosts the application framework in Windows Forms. The constructor builds the main window through
 * an abstract factory, keeps its dock panel, and hooks help requests and the global form-loaded
 * event. The Get* overrides supply command bars, menus, status items, documents, windows, settings
 * and recent lists, backed by that window's tool strips and the settings store. Opened documents
 * and tool windows get hosts through ConfigureDockingContent and are shown in the dock panel.
 * Closing paths ask whether to save dirty documents, and a failed save cancels the close. Help and
 * URIs go to a local help file, the external browser or an in-app browser document, depending on
 * user preferences.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using Cyotek.Windows.Forms.Docking;
using Cyotek.Web;

#nullable disable

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Subclasses supply the main form through CreateApplicationWindow. That form must be a
  /// WindowsFormsApplicationWindow whose DockPanel is a DockPanel, or the constructor's casts throw
  /// InvalidCastException.
  /// </summary>
  public abstract class WindowsFormsApplication : Application
  {
    #region Fields

    /// <summary>
    /// Set once in the constructor. It is used to compare the active document host and to show
    /// dockable forms.
    /// </summary>
    private readonly DockPanel _dockPanel;

    /// <summary>
    /// Stays null until the OptionsManager property first runs; OnOptionsOpening relies on that
    /// null to initialize the manager only once.
    /// </summary>
    private OptionsManager _optionsManager;

    private ThemeCollection _themes;

    /// <summary>
    /// Set to null on dispose, while most members dereference it unchecked, so they can't run after
    /// disposal.
    /// </summary>
    private WindowsFormsApplicationWindow _window;

    #endregion Fields

    #region Constructors

    #region --> Protected <--

    protected WindowsFormsApplication(StartupMode startupMode, TypeInjector container)
      : base(startupMode, container)
    {
      // CreateApplicationWindow is abstract and is called from this base constructor, so the
      // override runs before a subclass constructor body and cannot rely on fields set there.
      this._window = (WindowsFormsApplicationWindow)this.CreateApplicationWindow();
      this._window.Application = this;
      this._dockPanel = (DockPanel)this._window.DockPanel;

      // This is an assignment rather than an event subscription, so any resolver set earlier is
      // replaced and help requests reach this instance.
      HelpSystem.HelpRequestResolver = this.OnHelpVisible;
      // A subscription to a static collection's event holds a reference to this instance; Dispose
      // removes it.
      ApplicationFormCollection.Forms.FormLoaded += this.HandleGlobalFormLoaded;
    }

    #endregion

    #endregion

    #region Properties

    public OptionsManager OptionsManager
    {
      // Created on first access through the virtual GetOptionsManager, so a subclass can
      // substitute its own manager; later reads reuse it.
      get { return _optionsManager ?? (_optionsManager = this.GetOptionsManager()); }
    }

    public ThemeCollection Themes
    {
      get { return _themes ?? (_themes = new ThemeCollection(this)); }
    }

    public WindowsFormsApplicationWindow Window
    {
      get { return _window; }
    }

    protected override object ApplicationWindow
    {
      get { return _window; }
    }

    #endregion

    #region Events

    /// <summary>
    /// The file is recorded in the application's own list by the base call, and also in the Windows
    /// shell's recent documents.
    /// </summary>
    protected override void AddRecentFile(string fileName)
    {
      base.AddRecentFile(fileName);

      Win32.Win32Interop.AddRecentFile(fileName);
    }

    #endregion

    #region Methods

    protected abstract Form CreateApplicationWindow();

    protected override void ApplyStatusMessage(string message)
    {
      base.ApplyStatusMessage(message);

      // While the splash screen is showing, the message goes to it; otherwise it goes to the
      // status bar.
      if (!SplashScreen.IsVisible)
      {
        System.Windows.Forms.ToolStrip owner;

        // This assumes StatusMessageItem is a ToolStripItem. Refreshing its owner repaints the
        // strip at once instead of waiting for the message loop.
        owner = ((ToolStripItem)this.StatusMessageItem).Owner;
        owner.Refresh();

        // A non-empty message means work is in progress, so a wait cursor is shown; an empty
        // message restores the default cursor. DoEvents then pumps messages so the change appears
        // during long work on the UI thread.
        this._window.UseWaitCursor = !string.IsNullOrEmpty(message);

        Cursor.Current = string.IsNullOrEmpty(message) ? Cursors.Default : Cursors.WaitCursor;
        System.Windows.Forms.Application.DoEvents();
      }
      else
      {
        SplashScreen.SetStatusMessage(message);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        ApplicationFormCollection.Forms.FormLoaded -= this.HandleGlobalFormLoaded;

        // Comparing with false skips both a null window (null == false is false) and one that is
        // already disposed.
        if (this._window?.IsDisposed == false)
        {
          this._window.Dispose();
        }

        this._window = null;
      }

      base.Dispose(disposing);
    }

    protected override ICommandBars GetCommandBars()
    {
      return new CommandToolStrips(this, this._window.TopToolStripPanel, this._window.BottomToolStripPanel, this._window.LeftToolStripPanel, this._window.RightToolStripPanel);
    }

    protected override ICommandBars GetContextMenus()
    {
      return new CommandContextMenus(this);
    }

    protected override IDocuments GetDocuments()
    {
      DocumentCollection result;

      result = new DocumentCollection(this);
      ((IDocuments)result).ClosingAll += this.HandleAllDocumentsClosing;

      return result;
    }

    protected override string GetDocumentSaveFileName(IDocument document, SaveOption saveOption, out IFileType fileType, out FileTypeFilterOption filterOption)
    {
      string result;
      string titleKey;

      // If the dialog is cancelled, the method returns null with both out values null.
      result = null;
      fileType = null;
      filterOption = null;

      switch (saveOption)
      {
        // SaveAs uses the save-as title; every other option uses the plain save title.
        case SaveOption.SaveAs:
          titleKey = "app_file_save_as_title";
          break;
        default:
          titleKey = "app_file_save_title";
          break;
      }

      using (SaveFileDialog dialog = new SaveFileDialog())
      {
        IFileTypeRegistry registry;
        string filter;
        FileDialogFilterBuilder builder;
        int index;
        string name;

        registry = this.Configuration.FileTypeRegistry;
        dialog.Title = this.GetLocalizedString(titleKey);
        filter = registry.GetSaveDocumentAsFilter(document);
        builder = new FileDialogFilterBuilder(filter);
        // The filter is set first, so SetFileName can choose the entry of the file's extension.
        dialog.Filter = filter;
        dialog.FileName = document.FullPath;
        dialog.SetFileName(document.FullPath);

        if (dialog.ShowDialog() == DialogResult.OK)
        {
          result = dialog.FileName;

          // FilterIndex is 1-based, so entry n of the builder is at index n - 1. Indexes outside
          // the builder's range leave fileType null.
          if (dialog.FilterIndex > 0 && dialog.FilterIndex <= builder.Count)
          {
            string typeName;

            typeName = builder[dialog.FilterIndex - 1];
            // A builder entry is its display name followed by " (" and its patterns; a '|' that
            // splits the two ends the display part too.
            index = typeName.IndexOf('|');
            name = index != -1 ? typeName.Substring(0, index) : typeName;

            // For an entry "Text Files (*.txt)", '(' is at 11 and Substring(0, 10) gives "Text
            // Files", which drops the space before it.
            index = name.IndexOf('(');

            if (index != -1)
            {
              name = name.Substring(0, index - 1);
            }

            // The cleaned display name is the key for the registry lookup that fills both out
            // values.
            fileType = registry.GetFileTypeForName(name, out filterOption);
          }
        }
      }

      return result;
    }

    protected override string GetExecutablePath()
    {
      return System.Windows.Forms.Application.ExecutablePath;
    }

    protected override string GetHelpFileName()
    {
      // The help file sits next to the executable with the same name, for example app.exe gives
      // app.chm.
      return Path.ChangeExtension(this.ExecutablePath, ".chm");
    }

    protected override Uri GetHelpUri()
    {
      return new Uri(CyotekUri.GetProductHelpUri(this.ProductCode));
    }

    protected override ICommandBarItems GetMenuItems()
    {
      return new CommandToolStripMenuItems(this, this._window.MainMenuStrip.Items);
    }

    protected virtual OptionsManager GetOptionsManager()
    {
      return new OptionsManager(this);
    }

    protected override PackageManager GetPackageManager()
    {
      return new WindowsFormsPackageManager(this);
    }

    protected override ICollection<string> GetRecentFiles()
    {
      // Recent files and recent folders each keep their own settings subkey, so the two lists
      // don't mix.
      return new RecentFilesCollection(this.ApplicationSettings.GetSubKey("RecentFiles"), 24);
    }

    protected override ICollection<string> GetRecentFolders()
    {
      return new RecentFilesCollection(this.ApplicationSettings.GetSubKey("RecentFolders"), 24);
    }

    protected override IApplicationSettings GetSettings()
    {
      return new WindowsFormsApplicationSettings(this.GetSettingsStore());
    }

    protected override ICommandBarItems GetStatusItems()
    {
      return new CommandToolStripStatusItems(this, this._window.StatusBar.Items);
    }

    protected override IWindows GetWindows()
    {
      return new WindowCollection(this);
    }

    protected virtual void LoadSettingsProperty(IProperty property)
    {
      // Properties flagged DoNotPersist are skipped. The options dialog gets this method and
      // SaveSettingsProperty as delegates.
      if ((property.Flags & PropertyFlags.DoNotPersist) == 0)
      {
        property.Load(this.ApplicationSettings);
      }
    }

    protected override void OnActiveDocumentChanged(ActiveDocumentChangedEventArgs e)
    {
      // Activation happens only when the dock panel's active document differs from this document's
      // host, so an activation that came from the panel is not repeated.
      if (e.Document != null && this._dockPanel.ActiveDocument != e.Document.Host)
      {
        e.Document.Activate();
      }

      base.OnActiveDocumentChanged(e);
    }

    protected override void OnDocumentClosing(DocumentClosingCancelEventArgs e)
    {
      // Clean documents, and documents that can't be saved, close without a prompt.
      if (e.Document.IsDirty && e.Document.CanSaveDocument())
      {
        SaveChanges option;
        bool save;

        option = e.SaveChanges;

        switch (option)
        {
          case SaveChanges.Ask:
            {
              DialogResult result;

              // Yes saves. No closes without saving. Cancel, or dismissing the box, sets Cancel
              // and keeps the document open.
              result = MessageWindow.Show(string.Format(this.GetLocalizedString("app_closing_document_save_message"), e.Document.Caption), this.GetLocalizedString("app_closing_document_save_title"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

              switch (result)
              {
                case DialogResult.Yes:
                  save = true;
                  break;
                case DialogResult.No:
                  // user doesn't want to save so do nothing
                  save = false;
                  break;
                default:
                  save = false;
                  e.Cancel = true;
                  break;
              }
            }
            break;
          case SaveChanges.Always:
            save = true;
            break;
          default:
            save = false;
            break;
        }

        if (save)
        {
          // If the save fails or is abandoned, the close is cancelled so unsaved work stays open.
          e.Cancel = !ApplicationActions.SaveDocument(this, e.Document);
        }
      }

      base.OnDocumentClosing(e);
    }

    protected override void OnDocumentOpened(DocumentEventArgs e)
    {
      // Documents are shown in the document area, while tool windows in OnWindowOpened default to
      // docking left.
      this.ConfigureDockingContent(e.Document, DockState.Document);

      base.OnDocumentOpened(e);
    }

    protected override void OnOptionsOpening(EventArgs e)
    {
      // The field is tested, not the property, because reading the property would create the
      // manager first; Initialize therefore runs only on the first opening.
      if (this._optionsManager == null)
      {
        this.OptionsManager.Initialize();
      }

      base.OnOptionsOpening(e);
    }

    protected override void OnQuit()
    {
      // The main window is closed before the base quit logic runs.
      this._window.Close();

      base.OnQuit();
    }

    protected override void OnRestart()
    {
      // The base method is not called; Windows Forms restarts the process.
      System.Windows.Forms.Application.Restart();
    }

    protected override void OnWindowOpened(WindowEventArgs e)
    {
      this.ConfigureDockingContent(e.Window, DockState.DockLeft);

      base.OnWindowOpened(e);
    }

    protected virtual void SaveSettingsProperty(IProperty property)
    {
      if ((property.Flags & PropertyFlags.DoNotPersist) == 0)
      {
        property.Save(this.ApplicationSettings);
      }
    }

    /// <summary>
    /// Prompts only when the option is Ask and at least one document is both dirty and saveable.
    /// Yes saves all and cancels if that fails. No switches the option to Never so the close goes
    /// on without saving. Cancel stops the close.
    /// </summary>
    private void HandleAllDocumentsClosing(object sender, SaveChangesEventArgs e)
    {
      SaveChanges saveChanges;

      saveChanges = e.SaveChanges;

      if (saveChanges == SaveChanges.Ask && this.Documents.Any(p => p.IsDirty && p.CanSaveDocument()))
      {
        Form form;

        form = new SaveDocumentsDialog(this.Documents);

        using (form)
        {
          DialogResult result;

          result = form.ShowDialog(this._window);

          switch (result)
          {
            case DialogResult.Yes:
              e.Cancel = !ApplicationActions.SaveAllDocuments(this);
              break;
            case DialogResult.No:
              e.SaveChanges = SaveChanges.Never;
              break;
            case DialogResult.Cancel:
              // cancel was selected, so must be all done here
              e.Cancel = true;
              return;
          }
        }
      }
    }

    /// <summary>
    /// The component creates its own host. If it returns null, nothing is attached or shown. Host
    /// and component are linked in both directions before showing. Only DockableForm hosts enter
    /// the dock panel, with defaultState as the starting dock position.
    /// </summary>
    private void ConfigureDockingContent(IWindowComponent component, DockState defaultState)
    {
      IWindowHost host;
      IWindowHost win32Window;

      host = component.CreateHost();
      win32Window = host;

      if (win32Window != null)
      {
        win32Window.Attach(component);
        component.Host = win32Window;
        component.Attach();

        if (win32Window is DockableForm)
        {
          DockableForm form;

          form = (DockableForm)win32Window;
          form.ShowInPanel(this._dockPanel, component.CreateParams, defaultState);
        }
      }
    }

    private void HandleGlobalFormLoaded(object sender, Cyotek.Windows.Forms.FormEventArgs e)
    {
      // Counts every form opening in the session by form name. The configured window font is
      // applied only when the settings implement the Windows Forms interface.
      Session.IncrementCounter("FormOpened", e.Form.Name);

      IWindowsFormsApplicationSettings applicationSetting = this.ApplicationSettings as IWindowsFormsApplicationSettings;
      
      if (applicationSetting != null)
      {
        e.Form.Font = applicationSetting.WindowFont;
      }
    }

    /// <summary>
    /// Adapts the HelpRequestResolver callback signature to ShowHelp.
    /// </summary>
    private void OnHelpVisible(object sender, string helpUri, string topic)
    {
      this.ShowHelp(new HelpLink {HelpUri = helpUri, HelpTopic = topic});
    }

    /// <summary>
    /// A parameterless adapter so the options dialog can raise the options-changed event.
    /// </summary>
    private void OnOptionsChanged()
    {
      this.OnOptionsChanged(EventArgs.Empty);
    }

    public override void ConfigureOptions(Guid defaultCategory)
    {
      EventArgs e;

      e = EventArgs.Empty;

      // Raised first so the options manager is initialized before the dialog reads it.
      this.OnOptionsOpening(e);

      using (OptionsDialog form = new TreeOptionsDialog(this, this.Configuration.Options, this.LoadSettingsProperty, this.SaveSettingsProperty, this.OnOptionsChanged)
      {
        SelectedCategory = defaultCategory
      })
      {
        form.Run(this._window);
      }
    }

    public override void Hide()
    {
      this._window.Hide();
    }

    public override void LaunchUri(Uri uri, LaunchUriOption options)
    {
      if (uri != null)
      {
        // Default defers to the user's browser preference. Any resolved option other than
        // ExternalBrowser opens an in-app browser document.
        if (options == LaunchUriOption.Default)
        {
          options = this.ApplicationSettings.BrowserPreference;
        }

        switch (options)
        {
          case LaunchUriOption.ExternalBrowser:
            ProcessHelpers.OpenUrl(uri);
            break;
          default:
            // The document added for this extension must implement INavigator; otherwise an error
            // message is shown and nothing navigates.
            if (!(this.Documents.Add(".cybrowser") is INavigator navigator))
            {
              // really shouldn't ever get here, but can't hurt to double check
              string message;

              message = this.GetLocalizedString("app_uri_open_failed_message");

              Cyotek.Windows.Forms.MessageWindow.Show(message, MessageBoxIcon.Hand);
            }
            else
            {
              // HomeUri is set first, and navigating to Current then loads it.
              navigator.HomeUri = uri;
              ((IHistoryNavigator)navigator).Navigate(NavigationDirection.Current);
            }

            break;
        }
      }
      else
      {
        string message;

        message = this.GetLocalizedString("app_uri_launch_null_message");

        Cyotek.Windows.Forms.MessageWindow.Show(message, MessageBoxIcon.Warning);
      }
    }

    public override void Show()
    {
      this._window.Show();
    }

    public override void ShowHelp(IHelpLink help)
    {
      string uri;
      string helpTopic;

      if (help != null)
      {
        uri = help.HelpUri;
        helpTopic = help.HelpTopic;
      }
      else
      {
        uri = null;
        helpTopic = null;
      }

      // A null link or empty URI falls back to the help preference: the two online options use
      // HelpUri, and any other preference uses the local help file.
      if (string.IsNullOrEmpty(uri))
      {
        HelpPreference preference;

        preference = this.ApplicationSettings.HelpPreference;

        switch (preference)
        {
          case HelpPreference.OnlineHelp:
          case HelpPreference.OnlineHelpThenLocal:
            uri = this.HelpUri.OriginalString;
            break;
          default:
            uri = this.HelpFileName;
            break;
        }
      }

      if (string.IsNullOrEmpty(uri))
      {
        // we really shouldn't get here, those checks above should ensure that we have a URI/file name,
        // but just in case
        string message;

        message = this.GetLocalizedString("app_help_show_no_help_available_message");

        MessageWindow.Show(message, MessageBoxIcon.Warning);
      }
      else if (uri.StartsWith(Uri.UriSchemeHttp, StringComparison.InvariantCultureIgnoreCase) || uri.StartsWith(Uri.UriSchemeHttps, StringComparison.InvariantCultureIgnoreCase))
      {
        if (!string.IsNullOrEmpty(helpTopic))
        {
          // A topic becomes a query string, for example topic intro appends ?topic=intro.
          uri = uri + "?topic=" + helpTopic;
        }

        // the advertised uri is a web link, so honour the user preferences
        this.LaunchUri(new Uri(uri), this.ApplicationSettings.HelpPreference != HelpPreference.OnlineHelpThenLocal || !this._window.CanFocus ? LaunchUriOption.ExternalBrowser : LaunchUriOption.InternalBrowser);
      }
      else
      {
        // Anything that isn't an http or https address is treated as a local help file and opened
        // at the topic.
        WindowsHelp.ShowTopic(this._window, uri, helpTopic);
      }
    }

    #endregion
  }
}
