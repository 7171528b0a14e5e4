/*
 * A form that can be hosted in a docking panel. Nearly all docking properties and methods forward
 * to one DockingHandler created in the constructor. The handler calls back through the interface
 * members for activation, deactivation and the tab context menu, and its dock state changes are
 * raised again as this form's own event. Focus is saved on deactivation and restored on
 * activation. ShowInPanel places a new window from its creation parameters.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using Cyotek.Windows.Forms.Docking;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public class DockableForm : CyotekForm, IDockableForm
  {
    #region  Events

    [Category("Action")]
    public event EventHandler ShowTabPageContextMenu
    {
      add => this.Events.AddHandler(EventShowTabPageContextMenu, value);
      remove => this.Events.RemoveHandler(EventShowTabPageContextMenu, value);
    }

    public event EventHandler DockStateChanged
    {
      add => this.Events.AddHandler(EventDockStateChanged, value);
      remove => this.Events.RemoveHandler(EventDockStateChanged, value);
    }

    #endregion

    #region  Fields

    /// <summary>
    /// Windows message sent when a window's icon is set; WndProc watches for it so the panel can
    /// redraw the tab icon.
    /// </summary>
    private const int WM_SETICON = 0x0080;

    /// <summary>
    /// Keys into the component Events list, one object per event, so handlers are stored only when
    /// something subscribes.
    /// </summary>
    private static readonly object EventShowTabPageContextMenu = new object();

    private static readonly object EventDockStateChanged = new object();

    private readonly DockingHandler _dockingHandler;

    /// <summary>
    /// Control that had focus when the form was deactivated; OnActivated reads it once and then
    /// clears it.
    /// </summary>
    private Control _lastFocus;

    #endregion

    #region  Constructors

    public DockableForm()
    {
      // GetPersistentString is passed as a delegate, so an override in a subclass changes the
      // string the handler uses when saving layout.
      _dockingHandler = new DockingHandler(this, this.GetPersistentString);
      this.AutoScroll = true;
      // Re-raised through OnDockStateChanged; Dispose removes this subscription.
      _dockingHandler.DockStateChanged += this.DockingHandlerDockStateChanged;
    }

    #endregion

    #region  Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool AllowUserDocking
    {
      get => _dockingHandler.AllowUserDocking;
      set => _dockingHandler.AllowUserDocking = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public double AutoHidePortion
    {
      get => _dockingHandler.AutoHidePortion;
      set => _dockingHandler.AutoHidePortion = value;
    }

    [DefaultValue(true)]
    public override bool AutoScroll
    {
      get => base.AutoScroll;
      set => base.AutoScroll = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool CloseButton
    {
      get => _dockingHandler.CloseButton;
      set => _dockingHandler.CloseButton = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DockAreas DockAreas
    {
      get => _dockingHandler.DockAreas;
      set => _dockingHandler.DockAreas = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DockingHandler DockingHandler => _dockingHandler;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DockPanel DockPanel
    {
      get => _dockingHandler.DockPanel;
      set => _dockingHandler.DockPanel = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DockState DockState
    {
      get => _dockingHandler.DockState;
      set => _dockingHandler.DockState = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DockPane FloatingPane
    {
      get => _dockingHandler.FloatingPane;
      set => _dockingHandler.FloatingPane = value;
    }

    public bool HideOnClose
    {
      get => _dockingHandler.HideOnClose;
      set => _dockingHandler.HideOnClose = value;
    }

    [Browsable(false)]
    public bool IsActive => _dockingHandler.IsActivated;

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsFloating
    {
      get => _dockingHandler.IsFloating;
      set => _dockingHandler.IsFloating = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool IsHidden
    {
      get => _dockingHandler.IsHidden;
      set => _dockingHandler.IsHidden = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DockPane Pane
    {
      get => _dockingHandler.Pane;
      set => _dockingHandler.Pane = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DockPane PanelPane
    {
      get => _dockingHandler.PanelPane;
      set => _dockingHandler.PanelPane = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DockState ShowHint
    {
      get => _dockingHandler.ShowHint;
      set => _dockingHandler.ShowHint = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ContextMenuStrip TabPageContextMenuStrip
    {
      get => _dockingHandler.TabPageContextMenuStrip;
      set => _dockingHandler.TabPageContextMenuStrip = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string TabText
    {
      get => _dockingHandler.TabText;
      set => _dockingHandler.TabText = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string ToolTipText
    {
      get => _dockingHandler.ToolTipText;
      set => _dockingHandler.ToolTipText = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DockState VisibleState
    {
      get => _dockingHandler.VisibleState;
      set => _dockingHandler.VisibleState = value;
    }

    #endregion

    #region  Methods

    /// <summary>
    /// Activate, Show and Hide hide the Form members of the same name rather than overriding them,
    /// so a call made through a plain Form reference skips the docking handler.
    /// </summary>
    public void Activate()
    {
      _dockingHandler.Activate();
    }

    public virtual void ActivateWindow()
    {
      // Show is the handler-backed method below, and it runs before Activate so the content is
      // shown before it is activated.
      this.Show();
      _dockingHandler.Activate();
    }

    /// <summary>
    /// Docks the window to a pane.
    /// </summary>
    public void DockTo(DockPane paneTo, DockStyle dockStyle, int contentIndex)
    {
      _dockingHandler.DockTo(paneTo, dockStyle, contentIndex);
    }

    /// <summary>
    /// Docks the window to a panel.
    /// </summary>
    public void DockTo(DockPanel panel, DockStyle dockStyle)
    {
      _dockingHandler.DockTo(panel, dockStyle);
    }

    /// <summary>
    /// Floats the window at the specified bounds.
    /// </summary>
    public void FloatAt(Rectangle floatWindowBounds)
    {
      _dockingHandler.FloatAt(floatWindowBounds);
    }

    public void Hide()
    {
      _dockingHandler.Hide();
    }

    public bool IsDockStateValid(DockState dockState)
    {
      return _dockingHandler.IsDockStateValid(dockState);
    }

    public void Show()
    {
      _dockingHandler.Show();
    }

    #endregion

    #region  IDockableForm

    void IDockableForm.OnActivated(EventArgs e)
    {
      this.OnActivated(e);
    }

    void IDockableForm.OnDeactivate(EventArgs e)
    {
      this.OnDeactivate(e);
    }

    void IDockableForm.OnShowTabPageContextMenu(EventArgs e)
    {
      this.OnShowTabPageContextMenu(e);
    }

    /// <summary>
    /// Gives the docking library direct access to the handler that backs every docking property
    /// here.
    /// </summary>
    WeifenLuo.WinFormsUI.Docking.DockContentHandler WeifenLuo.WinFormsUI.Docking.IDockContent.DockHandler => _dockingHandler;

    void WeifenLuo.WinFormsUI.Docking.IDockContent.OnActivated(EventArgs e) => this.OnActivated(e);

    void WeifenLuo.WinFormsUI.Docking.IDockContent.OnDeactivate(EventArgs e) => this.OnDeactivate(e);

    /// <summary>
    /// Themes the tab context menu only when one is set and a panel with a theme is attached;
    /// otherwise nothing happens.
    /// </summary>
    void WeifenLuo.WinFormsUI.Docking.IContextMenuStripHost.ApplyTheme()
    {
      if (this.TabPageContextMenuStrip != null)
      {
        this.DockPanel?.Theme?.ApplyTo(this.TabPageContextMenuStrip);
      }
    }

    #endregion IDockableForm

    #region Protected Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Detaches from the handler's event so the handler no longer keeps a reference back to
        // this form.
        _dockingHandler.DockStateChanged -= this.DockingHandlerDockStateChanged;
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Default layout key is the full type name, so every instance of one form class shares the
    /// same key unless a subclass overrides this.
    /// </summary>
    protected virtual string GetPersistentString()
    {
      return this.GetType().ToString();
    }

    protected override void OnActivated(EventArgs e)
    {
      base.OnActivated(e);

      // The form can be activated while being torn down; the check avoids focusing controls of a
      // disposed form.
      if (!this.IsDisposed)
      {
        // The saved control may since have been hidden or disabled, in which case focus falls back
        // to the first focusable control.
        if (_lastFocus != null && _lastFocus.CanFocus)
        {
          _lastFocus.Focus();
        }
        else
        {
          this.FocusFirst();
        }
      }

      // Cleared in every case so a stale control is never restored on a later activation.
      _lastFocus = null;
    }

    protected override void OnDeactivate(EventArgs e)
    {
      if (!this.IsDisposed)
      {
        // Captured before the base call while the focused control is still known.
        _lastFocus = this.FocusedControl;
      }

      base.OnDeactivate(e);
    }

    protected virtual void OnDockStateChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[EventDockStateChanged];
      handler?.Invoke(this, e);
    }

    protected virtual void OnShowTabPageContextMenu(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[EventShowTabPageContextMenu];
      handler?.Invoke(this, e);
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);

      // The base constructor runs before this field is assigned, so a text change raised during
      // construction would find it null.
      if (_dockingHandler != null)
      {
        // Keeps the tab caption in step with the form caption; setting Text overwrites any custom
        // TabText.
        this.TabText = this.Text;
      }
    }

    [System.Security.Permissions.SecurityPermission(System.Security.Permissions.SecurityAction.LinkDemand, Flags = System.Security.Permissions.SecurityPermissionFlag.UnmanagedCode)]
    protected override void WndProc(ref Message m)
    {
      if (m.Msg == WM_SETICON)
      {
        // force a refresh of the dock panel
        DockPanel panel;

        panel = this.DockPanel;
        // The icon is drawn by the panel, so the panel is redrawn; the message is still passed to
        // the base handler afterwards.
        panel?.Refresh();
      }
      base.WndProc(ref m);
    }

    #endregion

    #region  Internal Members

    /// <summary>
    /// Places the window using createParams. A null value becomes default parameters, and an
    /// Unknown dock state takes defaultDockState. Three cases follow: an MDI child, placement by a
    /// side pane, or a plain dock state.
    /// </summary>
    internal void ShowInPanel(DockPanel panel, WindowCreateParams createParams, DockState defaultDockState)
    {
      if (createParams == null)
      {
        createParams = new WindowCreateParams();
      }

      if (createParams.DockState == DockState.Unknown)
      {
        createParams.DockState = defaultDockState;
      }

      // Documents in a panel using system MDI become real MDI children of the form that hosts the
      // panel, and the docking handler is not used.
      if (createParams.DockState == DockState.Document && panel.DocumentStyle == DocumentStyle.SystemMdi)
      {
        Form mdiParent;
        Size size;

        mdiParent = panel.FindForm();

        size = mdiParent.GetMdiClientWindow().ClientSize;

        this.MdiParent = mdiParent;
        // Sized to three quarters of the MDI client area; an 800 by 600 client gives 600 by 450,
        // truncated by the int casts.
        this.Size = new Size((int)(size.Width * 0.75), (int)(size.Height * 0.75));

        this.Show();
      }
      else if (createParams.Pane != DockAlignment.Unknown)
      {
        DockState dockState;
        DockPane paneTo;

        // A requested side is turned into a docked state, then used to look up a pane already
        // docked in that state.
        dockState = createParams.Pane.ToDockState();
        paneTo = panel.Panes.Find(dockState);

        if (paneTo != null)
        {
          // A proportion of zero adds the window to the existing pane as another tab. Any other
          // proportion splits that pane at the given proportion.
          if (createParams.Proportion == 0)
          {
            _dockingHandler.Show(paneTo, null);
          }
          else
          {
            // The Alignment value is shifted down by one before the cast, so Alignment value n
            // becomes DockPaneAlignment value n minus 1.
            _dockingHandler.Show(paneTo, (DockPaneAlignment)(createParams.Alignment - 1), createParams.Proportion);
          }
        }
        else
        {
          // No pane is docked on that side yet, so the window is shown in the panel with that
          // side's dock state, which creates one.
          _dockingHandler.Show(panel, dockState);
        }
      }
      else
      {
        _dockingHandler.Show(panel, createParams.DockState);

        if (createParams.DockState == DockState.Float)
        {
          // A floating window is placed at the screen origin with the requested size.
          _dockingHandler.FloatAt(new Rectangle(Point.Empty, createParams.Size));
        }
      }

      // Applied after the window has been placed, so these limits are set only once the initial
      // placement has been made.
      _dockingHandler.DockAreas = createParams.DockableAreas;
      _dockingHandler.AllowUserDocking = createParams.AllowUserDocking;
    }

    #endregion

    #region Private Members

    private void DockingHandlerDockStateChanged(object sender, EventArgs e)
    {
      this.OnDockStateChanged(e);
    }

    #endregion
  }
}
