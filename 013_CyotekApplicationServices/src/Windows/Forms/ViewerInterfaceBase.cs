/*
 * A UserControl base for viewer interfaces, whose explicit IViewerInterface members forward to
 * protected virtual hooks that subclasses override. Initialize stores the viewer, applies
 * localization and calls ScanForUpdate, which runs OnReloadRequested; file created and opened
 * notifications trigger the same reload. A reload that throws disables the interface: IsDisabled
 * is set, the viewer's Interface control is disabled, the error is reported, and later scans are
 * skipped. IsActive asks the application whether this viewer is active.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.ExceptionHandler;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Provides a base for all viewer interfaces.
  /// </summary>
  [ToolboxItem(false)]
  public class ViewerInterfaceBase : UserControl, IViewerInterface
  {
    #region Fields

    /// <summary>
    /// This class only ever sets this to true, so after one failed reload ScanForUpdate stops
    /// calling OnReloadRequested.
    /// </summary>
    private bool _isDisabled;

    private bool _isUpdatePending;

    /// <summary>
    /// True only while OnReloadRequested runs; the finally block resets it even when the reload
    /// throws.
    /// </summary>
    private bool _isUpdating;

    private IViewer _view;

    private IContainer components;

    #endregion

    #region Constructors

    public ViewerInterfaceBase()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Always false before Initialize, because _view is still null.
    /// </summary>
    bool IViewerInterface.IsActive => _view != null && this.Application.IsViewActive(_view);

    public bool IsActive => ((IViewerInterface)this).IsActive;

    IViewer IViewerInterface.View => _view;

    /// <summary>
    /// Requires ServiceManager.Current to be set, or any use here throws.
    /// </summary>
    protected IApplication Application => ServiceManager.Current.Application;

    protected bool IsDisabled
    {
      get => _isDisabled;
      set => _isDisabled = value;
    }

    protected bool IsUpdatePending
    {
      get => _isUpdatePending;
      set => _isUpdatePending = value;
    }

    protected bool IsUpdating
    {
      get => _isUpdating;
      set => _isUpdating = value;
    }

    public IViewer View => _view;

    #endregion

    #region Methods

    void IViewerInterface.Activated()
    {
      this.OnActivated();
    }

    void IViewerInterface.FileCreated()
    {
      this.OnFileCreated();
    }

    void IViewerInterface.FileOpened()
    {
      this.OnFileOpened();
    }

    void IViewerInterface.Initialize(IViewer view)
    {
      this.OnInitialize(view);
    }

    void IViewerInterface.OnStartupComplete()
    {
      this.OnStartupComplete();
    }

    void IViewerInterface.RequestRefresh()
    {
      this.OnRefreshRequest();
    }

    void IViewerInterface.SettingsChanged()
    {
      this.OnSettingsChanged();
    }

    protected virtual void ApplyLocalization()
    {
    }

    protected virtual void OnActivated()
    {
    }

    protected virtual void OnFileCreated()
    {
      this.ScanForUpdate();
    }

    protected virtual void OnFileOpened()
    {
      this.ScanForUpdate();
    }

    /// <summary>
    /// Localization is reapplied after the base has handled the font change.
    /// </summary>
    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);

      this.ApplyLanguageSettings();
    }

    /// <summary>
    /// Overrides must call the base, or _view stays null, View returns null and ScanForUpdate does
    /// nothing.
    /// </summary>
    protected virtual void OnInitialize(IViewer view)
    {
      _view = view;

      this.ApplyLanguageSettings();
      this.ScanForUpdate();
    }

    protected virtual void OnRefreshRequest()
    {
    }

    /// <summary>
    /// Called from ScanForUpdate; an exception thrown here disables the interface and is reported
    /// to the user.
    /// </summary>
    protected virtual void OnReloadRequested()
    {
    }

    protected virtual void OnSettingsChanged()
    {
    }

    protected virtual void OnStartupComplete()
    {
    }

    private void ApplyLanguageSettings()
    {
      // Localization runs only when language folders exist, with layout suspended around it so the
      // changes are laid out once.
      if (Cyotek.TranslationProvider.LanguageFoldersPresent)
      {
        this.SuspendLayout();

        this.ApplyLocalization();

        this.ResumeLayout();
      }
    }

    /// <summary>
    /// Disables the viewer's Interface control, which is fetched from the view rather than taken as
    /// this instance.
    /// </summary>
    private void Disable()
    {
      IViewer view;
      Control control;

      this.IsDisabled = true;

      view = _view;
      control = view == null ? null : view.Interface;

      if (control != null)
      {
        view.Interface.Enabled = false;
      }
    }

    private void ScanForUpdate()
    {
      IViewer view;

      view = _view;

      // Skipped when no view has been set or a previous reload failed.
      if (view != null && !this.IsDisabled)
      {
        try
        {
          this.IsUpdating = true;

          this.OnReloadRequested();
        }
        catch (Exception ex)
        {
          this.Disable();

          // The error message is formatted with the view's Text.
          ExceptionManager.ProcessUserException(ex, UserExceptionStrings.FailedToRefreshInterfaceTitle, string.Format(UserExceptionStrings.FailedToRefreshInterfaceMessage, _view.Text));
        }
        finally
        {
          this.IsUpdating = false;
        }
      }
    }

    #endregion

    #region Component Designer generated code

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // ViewerInterfaceBase
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoScroll = true;
      this.Name = "ViewerInterfaceBase";
      this.ResumeLayout(false);

    }

    #endregion
  }
}
