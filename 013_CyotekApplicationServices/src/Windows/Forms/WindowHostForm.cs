/*
 * Hosts a single window component (a tool window or a document) in a docking form and keeps the
 * form's caption, icon, tooltip, close button, hide-on-close, window state and dock state in step
 * with it. Attach must run first: it stores the component, subscribes to its change events and to
 * the application's theme and options events, and copies the starting values. Dispose removes the
 * same handlers. A user close goes through the application's window or document collection, which
 * can cancel it, while a close through the host interface sets a flag that skips that step.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Hosting;
using Cyotek.Data.XmlSerialization;
using Cyotek.Windows.Forms;
using Cyotek.Windows.Forms.Docking;
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using Cyotek.ApplicationServices.Windows.Forms.Properties;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Provides the base implementation of windows used to host a <see cref="Control"/>.
  /// </summary>
  public class WindowHostForm : DockableForm, IWindowHost, IDisposable, IActionProcessor
  {
    #region Instance Fields

    /// <summary>
    /// Set only by IWindowHost.Close; when true, OnFormClosing no longer asks the application's
    /// collections, so nothing can veto the close.
    /// </summary>
    private bool _forceClose;

    /// <summary>
    /// Null until Attach runs; Application, Dock, OnDockStateChanged and most event handlers use it
    /// without a null check.
    /// </summary>
    private IWindowComponent _window;

    #endregion

    #region IWindowHost Interface

    bool IWindowHost.Active
    {
      get { return this.DockingHandler.IsActivated; }
    }

    IApplication IWindowHost.Application
    {
      get { return this.Application; }
    }

    bool IWindowHost.IsFloating
    {
      get { return this.IsFloating; }
      set
      {
        bool isFloating;

        isFloating = this.IsFloating;

        // Docks when leaving the floating state, and also when an IWindow sits in the document
        // area; it floats only if not already floating. Example: an IWindow in Document state set
        // to false goes through Dock, which moves it to DockLeft unless it is also an IDocument.
        // Setting true while already floating does nothing.
        if ((isFloating || (_window is IWindow && this.DockState == DockState.Document)) && !value)
        {
          ((IWindowHost)this).Dock();
        }
        else if (!isFloating && value)
        {
          this.Float();
        }
      }
    }

    bool IWindowHost.IsVisible
    {
      get { return !this.DockingHandler.IsHidden; }
    }

    IWindowComponent IWindowHost.Window
    {
      get { return this.Window; }
    }

    void IWindowHost.Attach(IWindowComponent window)
    {
      this.Attach(window);
    }

    void IWindowHost.Close()
    {
      // The flag must be set before Close so that OnFormClosing sees it.
      _forceClose = true;

      this.Close();
    }

    void IWindowHost.Dock()
    {
      // Documents go to the document area and any other component to the left edge, using the
      // component's CreateParams.
      this.ShowInPanel(this.DockPanel, _window.CreateParams, _window is IDocument ? DockState.Document : DockState.DockLeft);
    }

    void IWindowHost.OnActivated(EventArgs e)
    {
      this.OnActivated(e);
    }

    #endregion

    #region IActionProcessor Interface

    bool IActionProcessor.PerformAction(ApplicationAction action)
    {
      return this.PerformAction(action);
    }

    bool IActionProcessor.SupportsAction(ApplicationAction action)
    {
      return this.SupportsAction(action);
    }

    #endregion

    #region Protected Properties

    protected IApplication Application
    {
      get { return _window.Application; }
    }

    protected IWindowComponent Window
    {
      get { return _window; }
    }

    #endregion

    #region Public Methods

    public void Float()
    {
      this.DockState = DockState.Float;
    }

    public virtual T GetComponent<T>()
    {
      // Compares the exact runtime type, so a control of a type derived from T does not match.
      return (T)(object)this.FindControl(f => f.GetType() == typeof(T));
    }

    public virtual T GetComponent<T>(string name)
    {
      return (T)(object)this.FindControl(name);
    }

    #endregion

    #region Protected Methods

    /// <summary>
    /// Applies the current window options to this instance.
    /// </summary>
    protected virtual void ApplyWindowOptions()
    {
      // Runs from Attach and again on every OptionsChanged, so a settings change updates the font
      // right away.
      this.Font = this.Application.Settings.WindowFont;
    }

    /// <summary>
    /// Attaches the specified window component.
    /// </summary>
    /// <param name="window">The window.</param>
    protected virtual void Attach(IWindowComponent window)
    {
      IDocument document;
      IApplication application;

      application = window.Application;

      // A missing icon is replaced before it is copied to the form, so the form's icon is never
      // taken as null here.
      if (window.Icon == null)
      {
        window.Icon = Resources.AltIcon;
      }

      // Stored before theming because HandleApplicationActiveThemeChanged reads the settings
      // through _window.
      _window = window;

      if (application.Settings is IWindowsFormsApplicationSettings settings)
      {
        settings.ActiveThemeChanged += this.ApplicationActiveThemeChanged;

        // Applies the current theme now, since the handler fires only on later changes.
        this.HandleApplicationActiveThemeChanged();
      }

      this.ApplyWindowOptions();

      // handle options change
      application.OptionsChanged += this.ApplicationOptionsChanged;

      // handle various bits of synchronization with the underlying window properties
      window.CaptionChanged += this.WindowPropertyChanged;
      window.IconChanged += this.WindowIconChanged;
      window.WindowStateChanged += this.WindowChanged;
      window.ToolTipTextChanged += this.WindowToolTipChanged;
      // Together with OnDockStateChanged this syncs dock state both ways: the component's changes
      // move the form, and the form's changes are written to the component.
      window.DockStateChanged += this.IntrospectPosition;
      ((IChanged)window).IsDirtyChanged += this.WindowPropertyChanged;
      window.CloseButtonChanged += this.WindowChanged;
      window.HideOnCloseChanged += this.WindowChanged;

      // Documents also report path changes and saves, which change the caption and tooltip.
      document = _window as IDocument;

      if (document != null)
      {
        document.FullPathChanged += this.WindowPropertyChanged;
        document.Saved += this.WindowPropertyChanged;
      }

      // Starting values are copied here because the handlers only react to later changes.
      this.Icon = window.Icon;

      this.CloseButton = window.CloseButton;
      this.HideOnClose = window.HideOnClose;
      this.ToolTipText = window.ToolTipText;

      this.UpdateWindowCaptionAndText();
    }

    /// <inheritdoc />
    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing">
    /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only
    /// unmanaged resources.
    /// </param>
    protected override void Dispose(bool disposing)
    {
      // Removes exactly the handlers Attach added; if Attach never ran, _window is null and only
      // the base disposal happens.
      if (disposing)
      {
        IDocument document;
        IWindowComponent window;

        window = _window;

        if (window != null)
        {
          if (this.Application.Settings is IWindowsFormsApplicationSettings settings)
          {
            settings.ActiveThemeChanged -= this.ApplicationActiveThemeChanged;
          }

          this.Application.OptionsChanged -= this.ApplicationOptionsChanged;

          window.CaptionChanged -= this.WindowPropertyChanged;
          window.IconChanged -= this.WindowIconChanged;
          window.WindowStateChanged -= this.WindowChanged;
          window.ToolTipTextChanged -= this.WindowToolTipChanged;
          window.DockStateChanged -= this.IntrospectPosition;
          ((IChanged)window).IsDirtyChanged -= this.WindowPropertyChanged;
          window.CloseButtonChanged -= this.WindowChanged;
          window.HideOnCloseChanged -= this.WindowChanged;

          document = window as IDocument;
          if (document != null)
          {
            document.FullPathChanged -= this.WindowPropertyChanged;
            document.Saved -= this.WindowPropertyChanged;
          }
        }
      }

      base.Dispose(disposing);
    }

    protected override string GetPersistentString()
    {
      IWindowComponent window;

      window = _window;

      // With no component the base string is used; a component without the Persistent option gives
      // an empty string; otherwise its TypeId is formatted with "B".
      return window == null
               ? base.GetPersistentString()
               : ((window.Options & WindowOptions.Persistent) == WindowOptions.None
                    ? string.Empty
                    : window.TypeId.ToString("B"));
    }

    protected virtual void InitializeContextMenu()
    {
      bool isDocument;

      isDocument = _window is IDocument;

      string name;

      // Documents and tool windows use different named context menus.
      name = isDocument ? CommandConstants.MenuDocument : CommandConstants.MenuWindow;

      ICommandBar contextMenu;

      // A menu already registered under the name is reused; otherwise the application window's
      // MenuManager builds one. If neither applies, the strip stays null and
      // OnShowTabPageContextMenu tries again next time.
      if (!this.Application.ContextMenus.TryGetValue(name, out contextMenu))
      {
        if (ApplicationExtensions.GetApplicationWindow(this.Application) is WindowsFormsApplicationWindow applicationWindow)
        {
          MenuManager menuManager;

          menuManager = applicationWindow.MenuManager;

          contextMenu = isDocument
                        ? menuManager.InitializeDocumentContextMenu()
                        : menuManager.InitializeWindowContextMenu();
        }
      }

      // The cast expects the command bar to be a ContextMenuStrip.
      this.TabPageContextMenuStrip = (ContextMenuStrip)contextMenu;
    }

    /// <inheritdoc />
    protected override void OnDockStateChanged(EventArgs e)
    {
      base.OnDockStateChanged(e);

      _window.DockState = this.DockState;
    }

    /// <inheritdoc />
    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      // When the MDI parent closes, the close is cancelled, which also skips the collection check
      // below.
      if (e.CloseReason == CloseReason.MdiFormClosing)
      {
        e.Cancel = true;
      }

      if (_window != null && !_forceClose && !e.Cancel)
      {
        IWindow window;
        IDocument document;
        IApplication application;

        application = this.Application;

        // Only a component still in its collection is closed through it; a false result from Close
        // cancels the form close. Closing a document asks about unsaved changes.
        switch (_window.WindowType)
        {
          case WindowType.Window:
            window = _window as IWindow;
            if (application.Windows.Contains(window))
            {
              e.Cancel = !application.Windows.Close(window);
            }
            break;
          case WindowType.Document:
            document = _window as IDocument;

            if (application.Documents.Contains(document))
            {
              e.Cancel = !application.Documents.Close(document, SaveChanges.Ask);
            }

            break;
        }
      }

      base.OnFormClosing(e);
    }

    protected override void OnShowTabPageContextMenu(EventArgs e)
    {
      // The menu is built lazily on first display.
      if (this.TabPageContextMenuStrip == null)
      {
        this.InitializeContextMenu();
      }

      base.OnShowTabPageContextMenu(e);
    }

    /// <inheritdoc />
    protected override void OnVisibleChanged(EventArgs e)
    {
      base.OnVisibleChanged(e);

      if (_window != null)
      {
        _window.NotifyVisibleChanged(e);
      }
    }

    /// <summary>
    /// Raises the <see cref="E:WindowStateChanged"/> event.
    /// </summary>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    protected override void OnWindowStateChanged(EventArgs e)
    {
      base.OnWindowStateChanged(e);

      // The enum cast relies on WindowState and FormWindowState sharing values; comparing first
      // keeps an unchanged value from being written back to the component.
      if (_window != null && _window.WindowState != (WindowState)base.WindowState)
      {
        _window.WindowState = (WindowState)base.WindowState;
      }
    }

    /// <summary>
    /// By default no action is supported or performed; derived hosts override both.
    /// </summary>
    protected virtual bool PerformAction(ApplicationAction action)
    {
      return false;
    }

    protected virtual bool SupportsAction(ApplicationAction action)
    {
      return false;
    }

    #endregion

    #region Private Members

    /// <summary>
    /// Handles a change in application active (windows forms) theme.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs"/> instance containing the event data.</param>
    private void ApplicationActiveThemeChanged(object sender, EventArgs e)
    {
      this.HandleApplicationActiveThemeChanged();
    }

    private void ApplicationOptionsChanged(object sender, EventArgs e)
    {
      this.ApplyWindowOptions();
    }

    private void HandleApplicationActiveThemeChanged()
    {
      ITheme theme;

      // The cast relies on Attach having seen settings of this type. A null theme leaves the
      // colours unchanged.
      theme = ((IWindowsFormsApplicationSettings)(object)this.Application.Settings).ActiveTheme;
      if (theme != null)
      {
        this.BackColor = theme.BackColor;
        this.ForeColor = theme.ForeColor;

        this.HandleApplicationActiveThemeChangedCore(theme, this);
      }
    }

    private void HandleApplicationActiveThemeChangedCore(ITheme theme, Control control)
    {
      // Walks the form and all its descendants depth-first; only group boxes whose back colour
      // matches the theme get the separator line colours.
      switch (control)
      {
        case Cyotek.Windows.Forms.GroupBox groupBox:
          if (groupBox.BackColor == theme.BackColor)
          {
            groupBox.LineColorTop = theme.ToolStripColorTable.SeparatorDark;
            groupBox.LineColorBottom = theme.ToolStripColorTable.SeparatorLight;
          }
          break;
      }

      foreach (Control child in control.Controls)
      {
        this.HandleApplicationActiveThemeChangedCore(theme, child);
      }
    }

    private void IntrospectPosition(object sender, EventArgs e)
    {
      this.DockState = _window.DockState;
    }

    private void UpdateWindowCaptionAndText()
    {
      string text;
      IDocument document;

      // The cast is to the Document class, so an IDocument that does not derive from it gets the
      // plain caption and no tooltip update.
      document = _window as Document;

      if (document != null)
      {
        // Example: caption "Report", owner "Project", dirty and saveable gives "Report:Project*";
        // if it cannot be saved, "Report:Project"; with no owner and no changes, just "Report".
        if (document.Owner == null && !document.IsDirty)
        {
          text = _window.Caption;
        }
        else
        {
          StringBuilder sb;

          sb = new StringBuilder();
          sb.Append(_window.Caption);

          if (document.Owner != null)
          {
            sb.Append(':');
            sb.Append(document.Owner.Caption);
          }

          if (document.IsDirty && document.CanSaveDocument())
          {
            sb.Append('*');
          }

          text = sb.ToString();
        }

        _window.ToolTipText = document.FullPath;
      }
      else
      {
        text = _window.Caption;
      }

      this.Text = text;
    }

    private void WindowPropertyChanged(object sender, EventArgs e)
    {
      // Component events may be raised off the UI thread; Invoke runs the update on it and waits
      // for it to finish.
      if (this.InvokeRequired)
      {
        this.Invoke(new MethodInvoker(this.UpdateWindowCaptionAndText));
      }
      else
      {
        this.UpdateWindowCaptionAndText();
      }
    }

    private void WindowIconChanged(object sender, EventArgs e)
    {
      this.Icon = _window.Icon;
    }

    private void WindowChanged(object sender, EventArgs e)
    {
      // One handler serves three events, so it copies all three values whichever one changed.
      this.WindowState = (FormWindowState)_window.WindowState;

      this.CloseButton = _window.CloseButton;

      this.HideOnClose = _window.HideOnClose;
    }

    private void WindowToolTipChanged(object sender, EventArgs e)
    {
      this.ToolTipText = _window.ToolTipText;
    }

    #endregion
  }
}
