/*
 * Base for commands whose enabled state depends on the active window. Attach subscribes to
 * ActiveWindowChanged and calls SetState, which by default sets Enabled from ShouldEnable;
 * subclasses can override either to add conditions. The supported window types and the flags given
 * to the constructor decide the outcome.
 */
using System;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoBind]
  public abstract class WindowComponentCommand : Command
  {
    #region Fields

    private WindowComponentCommandFlags _flags;

    private WindowType _supportedTypes;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Defaults to AllowSystemMdi, so a document command with an active document stays enabled
    /// whatever the document style setting is.
    /// </summary>
    protected WindowComponentCommand(IApplication application, string name, WindowType supportedTypes)
      : this(application, name, supportedTypes, WindowComponentCommandFlags.AllowSystemMdi)
    {
    }

    protected WindowComponentCommand(IApplication application, string name, WindowType supportedTypes, WindowComponentCommandFlags flags)
      : base(application, name)
    {
      _supportedTypes = supportedTypes;
      _flags = flags;
    }

    #endregion Constructors

    #region Properties

    protected WindowComponentCommandFlags Flags
    {
      get { return _flags; }
      set { _flags = value; }
    }

    protected virtual bool ShouldEnable
    {
      get
      {
        IApplication application;
        IWindowComponent activeWindow;
        bool hasActive;
        bool isToolWindow;

        application = this.Application;
        activeWindow = application.ActiveWindow;
        // A focused tool window counts as having an active document only when a document is also
        // active and AllowActiveType is set; with the default flags, a focused tool window gives
        // hasActive false.
        hasActive = activeWindow != null && (activeWindow.WindowType == WindowType.Document || activeWindow.WindowType == WindowType.Tool && application.ActiveDocument != null && (_flags & WindowComponentCommandFlags.AllowActiveType) != 0);
        isToolWindow = activeWindow != null && activeWindow.WindowType == WindowType.Tool;

        // Document-capable commands need hasActive plus either DocumentStyle.None or
        // AllowSystemMdi; tool-capable commands need only a focused tool window.
        return hasActive && (_supportedTypes & WindowType.Document) != 0 && (application.Settings.DocumentStyle == DocumentStyle.None || (_flags & WindowComponentCommandFlags.AllowSystemMdi) != 0)
               || isToolWindow && (_supportedTypes & WindowType.Tool) != 0;
      }
    }

    protected WindowType SupportedTypes
    {
      get { return _supportedTypes; }
      set { _supportedTypes = value; }
    }

    #endregion Properties

    #region Methods

    public override void Attach(CommandBarItemType hostType, object host)
    {
      base.Attach(hostType, host);
      this.Application.ActiveWindowChanged += this.Application_ActiveWindowChanged;
      this.SetState();
    }

    protected virtual void SetState()
    {
      this.UpdateState();
    }

    protected void UpdateState()
    {
      this.Enabled = this.ShouldEnable;
    }

    private void Application_ActiveWindowChanged(object sender, EventArgs e)
    {
      this.SetState();
    }

    #endregion Methods
  }
}
