/*
 * Base for a main application form that adds tray minimizing, application activation
 * notifications, a title built from assembly details, and dropping files onto the form. Each event
 * is stored in the component's Events list under its own static key object. Dropped file names are
 * kept in _droppedFiles by OnDragDrop and handled later, when tmr ticks: OnTimerTick stops the
 * timer and calls OnFilesDroppedAsync. That method runs the handler registered for each file's
 * extension, then OnFileDrop, then clears the list. CollapseToTray and RestoreFromTray share the
 * _isMinimizedToTray flag with IsMinimizedToTray; they set the field directly, so
 * IsMinimizedToTrayChanged is not raised by them.
 */
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Base class for main application forms, providing a simple model for dealing with dropped files and task bar icon collapse
  /// </summary>
  public class BaseApplicationForm : DocumentForm
  {
    #region Instance Fields

    /// <summary>
    /// Each key is matched by object identity in the Events list, so each event needs its own
    /// distinct instance.
    /// </summary>
    private static readonly object _applicationActivatedEvent;

    private static readonly object _applicationDeactivatedEvent;

    private static readonly object _isMinimizedToTrayChangedEvent;

    private static readonly object _minimizedToTrayEvent;

    private static readonly object _restoredFromTrayEvent;

    private static readonly object _useAssemblyTitleChangedEvent;

    /// <summary>
    /// Filled by OnDragDrop and read by OnFilesDroppedAsync, which sets it back to null, so it is
    /// null between drops.
    /// </summary>
    private string[] _droppedFiles;

    private bool _isMinimizedToTray;

    private bool _minimizeToTray;

    /// <summary>
    /// Created on the first RegisterFileDropHandler call; keys carry a leading dot and are compared
    /// ignoring case.
    /// </summary>
    private System.Collections.Generic.Dictionary<string, Func<string, Task>> _onFileDropActions;

    private bool _useAssemblyTitle;

    /// <summary>
    /// Acts as a one-shot trigger: OnDragDrop starts it and its Tick handler stops it before
    /// handling the files.
    /// </summary>
    private System.Windows.Forms.Timer tmr;

    private IContainer components;

    #endregion Instance Fields

    #region Static Constructors

    static BaseApplicationForm()
    {
      _applicationActivatedEvent = new object();
      _applicationDeactivatedEvent = new object();
      _isMinimizedToTrayChangedEvent = new object();
      _minimizedToTrayEvent = new object();
      _restoredFromTrayEvent = new object();
      _useAssemblyTitleChangedEvent = new object();
    }

    #endregion Static Constructors

    #region Constructors

    public BaseApplicationForm()
    {
      this.InitializeComponent();
    }

    #endregion Constructors

    #region Events

    [Category("Action")]
    public event EventHandler ApplicationActivated
    {
      add => this.Events.AddHandler(_applicationActivatedEvent, value);
      remove => this.Events.RemoveHandler(_applicationActivatedEvent, value);
    }

    [Category("Action")]
    public event EventHandler ApplicationDeactivated
    {
      add => this.Events.AddHandler(_applicationDeactivatedEvent, value);
      remove => this.Events.RemoveHandler(_applicationDeactivatedEvent, value);
    }

    [Category("Property Changed")]
    public event EventHandler IsMinimizedToTrayChanged
    {
      add => this.Events.AddHandler(_isMinimizedToTrayChangedEvent, value);
      remove => this.Events.RemoveHandler(_isMinimizedToTrayChangedEvent, value);
    }

    [Category("Action")]
    public event EventHandler MinimizedToTray
    {
      add => this.Events.AddHandler(_minimizedToTrayEvent, value);
      remove => this.Events.RemoveHandler(_minimizedToTrayEvent, value);
    }

    [Category("Action")]
    public event EventHandler RestoredFromTray
    {
      add => this.Events.AddHandler(_restoredFromTrayEvent, value);
      remove => this.Events.RemoveHandler(_restoredFromTrayEvent, value);
    }

    [Category("Property Changed")]
    public event EventHandler UseAssemblyTitleChanged
    {
      add => this.Events.AddHandler(_useAssemblyTitleChangedEvent, value);
      remove => this.Events.RemoveHandler(_useAssemblyTitleChangedEvent, value);
    }

    #endregion Events

    #region Properties

    [DefaultValue(true)]
    public override bool AllowDrop
    {
      get => base.AllowDrop;
      set => base.AllowDrop = value;
    }

    [DefaultValue(true)]
    public override bool AutoSaveLayout
    {
      get => base.AutoSaveLayout;
      set => base.AutoSaveLayout = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string[] DroppedFiles
    {
      // Returns an empty array rather than null when no drop is pending, so callers need not check
      // for null.
      get => this._droppedFiles ?? Cyotek.Collections.EmptyArray<string>.Empty;
      protected set => this._droppedFiles = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsMinimizedToTray
    {
      get => this._isMinimizedToTray;
      protected set
      {
        if (this._isMinimizedToTray != value)
        {
          this._isMinimizedToTray = value;

          this.OnIsMinimizedToTrayChanged(EventArgs.Empty);
        }
      }
    }

    [Category("Window Style")]
    [DefaultValue(false)]
    public bool MinimizeToTray
    {
      get => this._minimizeToTray;
      set => this._minimizeToTray = value;
    }

    [Category("Behavior")]
    [DefaultValue(false)]
    public virtual bool UseAssemblyTitle
    {
      get => this._useAssemblyTitle;
      set
      {
        if (this._useAssemblyTitle != value)
        {
          this._useAssemblyTitle = value;
          this.OnUseAssemblyTitleChanged(EventArgs.Empty);
        }
      }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// Does nothing if the form is already collapsed. The form is hidden first, and WindowState is
    /// then reset to the base's RestoredWindowState, so the form is not minimized when it is shown
    /// again.
    /// </summary>
    public void CollapseToTray()
    {
      if (!this._isMinimizedToTray)
      {
        this.Hide();
        this._isMinimizedToTray = true;
        this.WindowState = this.RestoredWindowState;
        this.OnMinimizedToTray(EventArgs.Empty);
      }
    }

    /// <summary>
    /// A missing dot is added, so "txt" becomes ".txt". Add throws if the extension is already
    /// registered, and this includes a spelling that differs only by case, such as ".TXT". A null
    /// extension fails at StartsWith.
    /// </summary>
    public void RegisterFileDropHandler(string extension, Func<string, Task> action)
    {
      if (!extension.StartsWith("."))
      {
        extension = "." + extension;
      }

      if (this._onFileDropActions == null)
      {
        this._onFileDropActions = new System.Collections.Generic.Dictionary<string, Func<string, Task>>(StringComparer.OrdinalIgnoreCase);
      }

      this._onFileDropActions.Add(extension, action);
    }

    public void RestoreFromTray()
    {
      if (this._isMinimizedToTray)
      {
        this._isMinimizedToTray = false;
        this.Show();
        this.WindowState = this.RestoredWindowState;
        this.OnRestoredFromTray(EventArgs.Empty);
      }

      // Runs even when the form was not in the tray, so calling this always tries to bring the
      // window to the front.
      this.SetForegroundWindow();
    }

    protected virtual void OnApplicationActivated(EventArgs e)
    {
      if (this.Events[_applicationActivatedEvent] is EventHandler handler)
      {
        handler(this, e);
      }
    }

    protected virtual void OnApplicationDeactivated(EventArgs e)
    {
      if (this.Events[_applicationDeactivatedEvent] is EventHandler handler)
      {
        handler(this, e);
      }
    }

    protected override void OnDragDrop(DragEventArgs drgevent)
    {
      base.OnDragDrop(drgevent);

      // Drags that are not lists of files are ignored and do not start the timer.
      if (drgevent.Data.GetDataPresent(DataFormats.FileDrop, false))
      {
        this._droppedFiles = (string[])drgevent.Data.GetData(DataFormats.FileDrop);
        this.tmr.Start();
      }
    }

    protected override void OnDragEnter(DragEventArgs drgevent)
    {
      base.OnDragEnter(drgevent);

      // Shows the copy cursor only for file lists, so any other kind of data is refused before it
      // can be dropped.
      drgevent.Effect = drgevent.Data.GetDataPresent(DataFormats.FileDrop, false) ? DragDropEffects.Copy : DragDropEffects.None;
    }

    /// <summary>
    /// Called for every dropped file, after any registered handler and whether or not one matched.
    /// </summary>
    protected virtual void OnFileDrop(string fileName)
    {
    }

    /// <summary>
    /// Files are handled in order and each handler is awaited before the next file starts. With a
    /// handler for ".png" and a drop of "a.PNG" and "b.doc", the handler runs for a.PNG and then
    /// OnFileDrop(a.PNG), while b.doc only reaches OnFileDrop. A file with no extension gets ""
    /// from GetExtension and matches no handler.
    /// </summary>
    protected virtual async Task OnFilesDroppedAsync(CancelEventArgs e)
    {
      if (!e.Cancel)
      {
        string[] dropped;

        dropped = this._droppedFiles;

        for (int i = 0; i < dropped.Length; i++)
        {
          string fileName;
          string extension;

          fileName = dropped[i];
          extension = System.IO.Path.GetExtension(fileName);

          if (this._onFileDropActions != null && this._onFileDropActions.TryGetValue(extension, out Func<string, Task> action))
          {
            await action(fileName);
          }

          this.OnFileDrop(fileName);
        }
      }

      // Cleared even when the drop was cancelled, so cancelled files are discarded and not kept
      // for a later tick.
      this._droppedFiles = null;
    }

    protected virtual void OnIsMinimizedToTrayChanged(EventArgs e)
    {
      if (this.Events[_isMinimizedToTrayChangedEvent] is EventHandler handler)
      {
        handler(this, e);
      }
    }

    protected override void OnLoad(EventArgs e)
    {
      if (!this.IsDesignTime())
      {
        string version;
        string title;

        version = AssemblyHelpers.GetProductBuild();
        // For example, a product title of "Editor" and a build of "1.2" give the title "Editor
        // v1.2". When the build is empty, the title is left without a version.
        title = this._useAssemblyTitle ? AssemblyHelpers.GetAssemblyTitle() : AssemblyHelpers.GetProductTitle(true);

        if (!string.IsNullOrEmpty(version))
        {
          title = string.Format("{0} v{1}", title, version);
        }

        this.Text = title;
      }

      // The title is set before base.OnLoad, so code run by the base load already sees it.
      base.OnLoad(e);
    }

    protected virtual void OnMinimizedToTray(EventArgs e)
    {
      if (this.Events[_minimizedToTrayEvent] is EventHandler handler)
      {
        handler(this, e);
      }
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);

      // Only a minimize collapses to the tray. CollapseToTray resets WindowState, and that change
      // can cause another resize, which this check then ignores.
      if (this.MinimizeToTray && this.WindowState == FormWindowState.Minimized)
      {
        this.CollapseToTray();
      }
    }

    protected virtual void OnRestoredFromTray(EventArgs e)
    {
      if (this.Events[_restoredFromTrayEvent] is EventHandler handler)
      {
        handler(this, e);
      }
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      // Activates the form only when SplashScreen.Close returns true.
      if (SplashScreen.Close())
      {
        this.Activate();
      }
    }

    protected virtual void OnUseAssemblyTitleChanged(EventArgs e)
    {
      if (this.Events[_useAssemblyTitleChangedEvent] is EventHandler handler)
      {
        handler(this, e);
      }
    }

    protected override void WndProc(ref Message m)
    {
      switch (m.Msg)
      {
        case 0x001C: // WM_ACTIVATEAPP
          // A nonzero wParam means a window of this application is being activated. Zero means the
          // application is losing activation to another one.
          if (m.WParam != IntPtr.Zero)
          {
            this.OnApplicationActivated(EventArgs.Empty);
          }
          else
          {
            this.OnApplicationDeactivated(EventArgs.Empty);
          }

          break;
      }

      // The message still reaches the base in every case, so normal activation handling is
      // unchanged.
      base.WndProc(ref m);
    }

    private void InitializeComponent()
    {
      this.components = new Container();
      this.tmr = new System.Windows.Forms.Timer(this.components);
      this.SuspendLayout();
      this.tmr.Tick += new EventHandler(this.OnTimerTick);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AllowDrop = true;
      this.AutoSaveLayout = true;
      this.ClientSize = new System.Drawing.Size(284, 261);
      this.Name = "BaseApplicationForm";
      this.ResumeLayout(false);
    }

    private async void OnTimerTick(object sender, EventArgs e)
    {
      // Starts with Cancel false. An override of OnFilesDroppedAsync can check it before calling
      // the base version.
      var cancel = new CancelEventArgs();

      // Stopped before the await, so one drop is handled on one tick only, even while the async
      // handlers are still running.
      this.tmr.Stop();
      await this.OnFilesDroppedAsync(cancel);
    }

    #endregion Methods
  }
}
