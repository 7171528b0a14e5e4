using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using Cyotek.Windows.Forms.Docking;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Main window of a generation B application: the <see cref="ApplicationWindow"/> menus, tool
  /// strip panels and status bar around a DockPanel that hosts the documents and tool windows.
  /// It follows the active dock content into the application, builds the command bars and the
  /// default window layout, and passes on arguments sent by later copies of the program.
  /// </summary>
  public class WindowsFormsApplicationWindow : ApplicationWindow
  {
    #region Fields

    private readonly DockPanel _dockPanel;

    private MenuManager _menuManager;

    private SingleInstanceManager _singleInstanceManager;

    #endregion

    #region Constructors

    public WindowsFormsApplicationWindow()
    {
      _dockPanel = new DockPanel
      {
        Dock = DockStyle.Fill,
        DocumentStyle = DocumentStyle.DockingWindow,
        Name = "dockPanel"
      };

      this.IsMdiContainer = false;
      this.Controls.Add(_dockPanel);
      // The fill control must be first in the z-order so the tool strip panels keep their edges.
      _dockPanel.BringToFront();
      _dockPanel.ActiveContentChanged += this.DockPanelActiveContentChangedHandler;
      // A shown or selected document tab makes its document active even when the docking library
      // sees no focus change (no window manager focus under Mono/X11).
      _dockPanel.ActiveDocumentChanged += this.DockPanelActiveDocumentChangedHandler;
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DockPanel DockPanel => _dockPanel;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public MenuManager MenuManager => _menuManager ?? (_menuManager = this.GetMenuManager() as MenuManager ?? new MenuManager(this.Application));

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public SingleInstanceManager SingleInstanceManager
    {
      get { return _singleInstanceManager; }
      set
      {
        if (_singleInstanceManager != null)
        {
          _singleInstanceManager.MessageReceived -= this.InstanceMessageReceivedHandler;
        }

        _singleInstanceManager = value;

        if (value != null)
        {
          value.MessageReceived += this.InstanceMessageReceivedHandler;
        }
      }
    }

    #endregion

    #region Methods

    public void NotifyInitializeLayout()
    {
      this.OnInitializeLayout();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        _dockPanel.ActiveContentChanged -= this.DockPanelActiveContentChangedHandler;
        this.SingleInstanceManager?.Dispose();
        this.SingleInstanceManager = null;
      }

      base.Dispose(disposing);
    }

    protected virtual void LoadAllCommandbars()
    {
      this.Application.NotifyLoadAllCommandbarsRequest();
    }

    protected override void LoadToolbars()
    {
      base.LoadToolbars();
      this.LoadAllCommandbars();
      this.LoadToolbarsLayout();
    }

    protected override void LoadWindows()
    {
      base.LoadWindows();
      this.OnInitializeLayout();
    }

    protected override void OnFileDrop(string fileName)
    {
      base.OnFileDrop(fileName);
      this.Application.OpenDocument(fileName);
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      base.OnFormClosing(e);

      // Closing the window asks the application to quit unless it is already quitting (Quit
      // closes the window itself).
      if (!e.Cancel && !this.Application.IsQuitting)
      {
        e.Cancel = !this.Application.Quit();
      }

      if (!e.Cancel)
      {
        this.SaveWindowSettings();
      }
    }

    protected virtual void OnInitializeLayout()
    {
      this.Application.NotifyInitializingLayout(EventArgs.Empty);
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      // The start-up splash screen of WindowsFormsApplicationContext gives way to the window.
      SplashScreen.Close();

      foreach (string fileName in this.Application.CommandLine.Files)
      {
        if (File.Exists(fileName))
        {
          this.Application.OpenDocument(fileName);
        }
      }

      this.Application.NotifyStartupComplete();
    }

    private void DockPanelActiveContentChangedHandler(object sender, EventArgs e)
    {
      // Activation of a hosted document or tool window makes its component the active one.
      if (_dockPanel.ActiveContent is IWindowHost host && host.Window != null)
      {
        this.Application.ActiveWindow = host.Window;
      }
    }

    private void DockPanelActiveDocumentChangedHandler(object sender, EventArgs e)
    {
      if (_dockPanel.ActiveDocument is IWindowHost host && host.Window != null)
      {
        this.Application.ActiveWindow = host.Window;
      }
    }

    private void InstanceMessageReceivedHandler(object sender, InstanceMessageEventArgs e)
    {
      // Messages arrive on the listener thread; the files are opened on the UI thread.
      this.BeginInvoke(new Action(() =>
      {
        if (this.WindowState == FormWindowState.Minimized)
        {
          this.WindowState = FormWindowState.Normal;
        }

        this.Activate();

        if (!string.IsNullOrEmpty(e.Message) && File.Exists(e.Message))
        {
          this.Application.OpenDocument(e.Message);
        }
      }));
    }

    #endregion
  }
}
