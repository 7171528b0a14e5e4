/*
 * Main application form: the designer part builds a menu strip, a status strip and four docked
 * toolbar panels, and this part adds behaviour around them. When the form is initialized it
 * applies the window settings, restores the saved size, builds the command bars, loads windows and
 * subscribes to the application's OptionsChanged event, which Dispose removes again.
 * WM_ACTIVATEAPP messages are turned into ApplicationActivated and ApplicationDeactivated
 * notifications. Dropped files are stored and handed to OnFileDrop one at a time on a later timer
 * tick. The Application property must be set before the form is initialized, because most members
 * dereference it without a null check.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Themes;
using Cyotek.Windows.Forms;
using Cyotek.Windows.Forms.Docking;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public partial class ApplicationWindow : CyotekForm, IApplicationComponent
  {
    #region Constants

    /// <summary>
    /// Windows message sent when activation moves between this application and another; its wParam
    /// is nonzero when this application is being activated.
    /// </summary>
    private const int WM_ACTIVATEAPP = 0x001C;

    #endregion

    #region Fields

    /// <summary>
    /// Static keys into the form's Events handler list, one object per event, shared by all
    /// instances.
    /// </summary>
    private static readonly object _eventApplicationActivated = new object();

    private static readonly object _eventApplicationDeactivated = new object();

    /// <summary>
    /// Null until the Application property is set.
    /// </summary>
    private IApplication _application;

    /// <summary>
    /// Holds the dropped file names from the drop until the timer tick processes them; reset to
    /// null afterwards.
    /// </summary>
    private string[] _droppedFiles;

    #endregion

    #region Instance Constructors

    public ApplicationWindow()
    {
      InitializeComponent();
    }

    #endregion

    #region Events

    [Category("Action")]
    public event EventHandler ApplicationActivated
    {
      add { Events.AddHandler(_eventApplicationActivated, value); }
      remove { Events.RemoveHandler(_eventApplicationActivated, value); }
    }

    [Category("Action")]
    public event EventHandler ApplicationDeactivated
    {
      add { Events.AddHandler(_eventApplicationDeactivated, value); }
      remove { Events.RemoveHandler(_eventApplicationDeactivated, value); }
    }

    #endregion

    #region Public Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public virtual IApplication Application
    {
      get { return _application; }
      // Set-once rule: any later assignment throws, even of the same object. Assigning null while
      // it is still unset leaves it null, so it can still be set later.
      set
      {
        if (_application != null)
        {
          throw new InvalidOperationException("The application object is already set.");
        }

        _application = value;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ToolStripPanel BottomToolStripPanel
    {
      get { return bottomToolStripPanel; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ToolStripPanel LeftToolStripPanel
    {
      get { return leftToolStripPanel; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public System.Windows.Forms.MenuStrip MenuStrip
    {
      get { return menuStrip; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ToolStripPanel RightToolStripPanel
    {
      get { return rightToolStripPanel; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public System.Windows.Forms.StatusStrip StatusBar
    {
      get { return statusStrip; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ToolStripPanel TopToolStripPanel
    {
      get { return topToolStripPanel; }
    }

    #endregion

    #region Protected Properties

    /// <summary>
    /// Built from the lowercased type name, so a form class named MainForm asks the configuration
    /// for "mainform.DockLayout.xml".
    /// </summary>
    protected virtual string DockingLayoutFileName
    {
      get { return _application.Configuration.GetUserDataFileName(GetSerializationName() + ".DockLayout.xml"); }
    }

    protected string[] DroppedFiles
    {
      get { return _droppedFiles; }
      set { _droppedFiles = value; }
    }

    protected virtual string ToolbarsLayoutFileName
    {
      get { return _application.Configuration.GetUserDataFileName(GetSerializationName() + ".ToolstripLayout.xml"); }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// A missing file is skipped silently. A load failure is logged with the innermost exception's
    /// message and not rethrown, so startup carries on with the default layout.
    /// </summary>
    public void LoadToolbarsLayout()
    {
      string fileName;

      fileName = ToolbarsLayoutFileName;

      if (File.Exists(fileName))
      {
        try
        {
          LoadToolbarsLayout(fileName);
        }
        catch (Exception ex)
        {
          ApplicationSupport.WriteErrorLog(_application, string.Format("Failed to load toolbar layout. {0}", ex.GetBaseException().Message));
        }
      }
    }

    public virtual void LoadToolbarsLayout(string fileName)
    {
      ToolStripSettingsManager.LoadSettings(this, fileName);
    }

    public virtual void ResetToolbarLayout()
    {
      ToolStripSettingsManager manager;

      manager = new ToolStripSettingsManager(this);
      manager.Reset();
    }

    /// <summary>
    /// Unlike loading, this has no catch, so save errors reach the caller.
    /// </summary>
    public void SaveToolbarsLayout()
    {
      SaveToolbarsLayout(ToolbarsLayoutFileName);
    }

    public virtual void SaveToolbarsLayout(string fileName)
    {
      ToolStripSettingsManager.SaveSettings(this, fileName);
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Called during initialization and again on every OptionsChanged. If the settings object does
    /// not implement IWindowsFormsApplicationSettings, nothing changes.
    /// </summary>
    protected virtual void ApplyWindowOptions()
    {
      IWindowsFormsApplicationSettings settings;

      settings = _application.Settings as IWindowsFormsApplicationSettings;

      if (settings != null)
      {
        Font = settings.WindowFont;
        statusStrip.Visible = settings.ShowStatusBar;
        ApplyTheme(settings.ColorTheme);
      }
    }

    /// <summary>
    /// The base returns null, which InitializeCommandBar skips, so a form without overrides has no
    /// command bars.
    /// </summary>
    protected virtual CommandBarManager GetMenuManager()
    {
      return null;
    }

    protected virtual string GetSerializationName()
    {
      return GetType().Name.ToLowerInvariant();
    }

    protected virtual CommandBarManager GetStatusbarManager()
    {
      return null;
    }

    protected virtual CommandBarManager GetToolbarManager()
    {
      return null;
    }

    /// <summary>
    /// A null manager is ignored, and an initialization error is logged rather than thrown, so one
    /// failing bar does not stop the others.
    /// </summary>
    protected virtual void InitializeCommandBar(CommandBarManager manager)
    {
      if (manager != null)
      {
        try
        {
          manager.Initialize();
        }
        catch (Exception ex)
        {
          ApplicationSupport.WriteErrorLog(_application, string.Format("Failed to initialize toolbar. {0}", ex.GetBaseException().Message));
        }
      }
    }

    protected virtual void LoadContextMenus()
    {
    }

    /// <summary>
    /// Initializes the menu, then the toolbar, then the status bar, and only after all three calls
    /// resets the layout.
    /// </summary>
    protected virtual void LoadToolbars()
    {
      InitializeCommandBar(GetMenuManager());
      InitializeCommandBar(GetToolbarManager());
      InitializeCommandBar(GetStatusbarManager());
      ResetToolbarLayout();
    }

    /// <summary>
    /// The cast throws InvalidCastException if an override returns a manager that is not a
    /// MenuManager; a null result passes through as null.
    /// </summary>
    internal MenuManager MenuManagerAccessor
    {
      get { return (MenuManager)GetMenuManager(); }
    }

    protected virtual void LoadWindows()
    {
    }

    /// <summary>
    /// The application is notified before the form's own subscribers are called.
    /// </summary>
    protected virtual void OnApplicationActivated(EventArgs e)
    {
      IApplication application;

      application = _application;

      if (application != null)
      {
        application.NotifyActivated(e);
      }

      EventHandler handler = (EventHandler)Events[_eventApplicationActivated];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnApplicationDeactivated(EventArgs e)
    {
      IApplication application;

      application = _application;

      if (application != null)
      {
        application.NotifyDectivated(e);
      }

      EventHandler handler = (EventHandler)Events[_eventApplicationDeactivated];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    /// <summary>
    /// Only file drops are accepted. Processing is deferred to the timer, so OnFilesDropped runs
    /// after this handler has returned; the designer leaves the interval at the Timer default of
    /// 100 ms.
    /// </summary>
    protected override void OnDragDrop(DragEventArgs drgevent)
    {
      base.OnDragDrop(drgevent);

      if (drgevent.Data.GetDataPresent(DataFormats.FileDrop, false))
      {
        DroppedFiles = (string[])drgevent.Data.GetData(DataFormats.FileDrop);
        dropTimer.Start();
      }
    }

    /// <summary>
    /// File drops get the Copy effect and everything else None, which refuses the drop.
    /// </summary>
    protected override void OnDragEnter(DragEventArgs drgevent)
    {
      base.OnDragEnter(drgevent);

      drgevent.Effect = drgevent.Data.GetDataPresent(DataFormats.FileDrop, false) ? DragDropEffects.Copy : DragDropEffects.None;
    }

    protected virtual void OnFileDrop(string fileName)
    {
    }

    /// <summary>
    /// When Cancel is set, no file is passed to OnFileDrop, but DroppedFiles is still cleared. The
    /// timer passes a fresh CancelEventArgs, so Cancel is false unless an override sets it before
    /// calling base.
    /// </summary>
    protected virtual void OnFilesDropped(CancelEventArgs e)
    {
      string[] fileNames;
      int i;
      string fileName;
      bool cancel;

      cancel = e.Cancel;

      if (!cancel)
      {
        fileNames = DroppedFiles;

        for (i = 0; i < fileNames.Length; i++)
        {
          fileName = fileNames[i];

          OnFileDrop(fileName);
        }
      }

      DroppedFiles = null;
    }

    /// <summary>
    /// Window options are applied before the saved size is loaded. The OptionsChanged subscription
    /// is made last, after toolbars and windows exist, and Dispose removes it. A null application
    /// throws here.
    /// </summary>
    protected override void OnFormInitialized(EventArgs e)
    {
      IWindowsFormsApplicationSettings settings;

      base.OnFormInitialized(e);

      settings = _application.Settings as IWindowsFormsApplicationSettings;
      menuStrip.CanOverflow = true;

      ApplyWindowOptions();

      if (settings != null)
      {
        settings.LoadWindowSize(this);
      }

      this.FitWindowToScreen();

      LoadContextMenus();
      LoadToolbars();
      LoadWindows();
      _application.OptionsChanged += ApplicationOptionsChangedHandler;
    }

    /// <summary>
    /// The saved window state is applied before base.OnShown raises Shown, and is skipped at design
    /// time.
    /// </summary>
    protected override void OnShown(EventArgs e)
    {
      if (!this.IsDesignTime())
      {
        IWindowsFormsApplicationSettings settings;

        settings = _application.Settings as IWindowsFormsApplicationSettings;

        if (settings != null)
        {
          settings.LoadWindowState(this);
        }
      }

      base.OnShown(e);
    }

    /// <summary>
    /// Saves the toolbar layout first; an exception there stops the window metrics from being
    /// saved.
    /// </summary>
    protected virtual void SaveWindowSettings()
    {
      SaveToolbarsLayout(ToolbarsLayoutFileName);

      IWindowsFormsApplicationSettings settings = _application.Settings as IWindowsFormsApplicationSettings;

      if (settings != null)
      {
        settings.SaveWindowMetrics(this);
      }
    }

    /// <summary>
    /// Walks the whole control tree recursively but only changes StatusStrip instances; a null
    /// theme falls back to the System render mode.
    /// </summary>
    protected virtual void UpdateThemedControl(Control control, ITheme theme)
    {
      System.Windows.Forms.StatusStrip statusStrip = control as System.Windows.Forms.StatusStrip;
      if (statusStrip != null)
      {
        statusStrip.RenderMode = theme != null ? theme.StatusStripRenderMode : ToolStripRenderMode.System;
      }

      foreach (Control childControl in control.Controls)
      {
        UpdateThemedControl(childControl, theme);
      }
    }

    protected virtual void UpdateThemedControls(ITheme theme)
    {
      foreach (Control control in Controls)
      {
        UpdateThemedControl(control, theme);
      }
    }

    /// <summary>
    /// The message is always passed on to base.WndProc after the event is raised.
    /// </summary>
    protected override void WndProc(ref Message m)
    {
      switch (m.Msg)
      {
        case WM_ACTIVATEAPP:
          if (m.WParam != IntPtr.Zero)
          {
            OnApplicationActivated(EventArgs.Empty);
          }
          else
          {
            OnApplicationDeactivated(EventArgs.Empty);
          }
          break;
      }

      base.WndProc(ref m);
    }

    #endregion

    #region Private Methods

    private void ApplicationOptionsChangedHandler(object sender, EventArgs e)
    {
      ApplyWindowOptions();
    }

    /// <summary>
    /// A theme name that Themes does not know falls back to DefaultTheme. The ToolStripManager
    /// settings are static, so they affect every tool strip in the process, not just this form. The
    /// cast throws if the application is not a WindowsFormsApplication.
    /// </summary>
    private void ApplyTheme(string themeName)
    {
      ITheme theme;
      DefaultTheme defaultTheme;

      defaultTheme = new DefaultTheme();
      theme = ((WindowsFormsApplication)_application).Themes.GetTheme(themeName) ?? defaultTheme;

      BackColor = theme.BackColor;
      DockPanelManager.RenderMode = theme.DockPanelRenderMode;
      ToolStripManager.RenderMode = theme.ToolStripRenderMode;
      ToolStripManager.Renderer = theme.ToolStripRenderer;
      ToolStripManager.VisualStylesEnabled = theme.UseVisualStyles;
      UpdateThemedControls(theme);
      ForeColor = theme.ForeColor;
      ((IWindowsFormsApplicationSettings)_application.Settings).ActiveTheme = theme;
    }

    /// <summary>
    /// Stopping first makes the timer fire once per drop.
    /// </summary>
    private void DropTimerTickHandler(object sender, EventArgs e)
    {
      dropTimer.Stop();
      OnFilesDropped(new CancelEventArgs());
    }

    #endregion
  }
}
