/*
 * A tab control that hosts one viewer per tab page and builds each page's viewer control only when
 * it is needed. A page's content is created from the IViewer stored in its Tag, when the page is
 * about to be selected or when it is the first page added. SetView selects a page by viewer name
 * with a flag raised, so OnSelected does not report that change back to the application. A
 * selection made any other way looks the viewer up in ServiceManager's ViewerManager and calls
 * ActivateView. IsViewActive checks both the host's ViewType and the selected tab's name.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.ExceptionHandler;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  [DefaultProperty(nameof(ViewType))]
  public class TabbedViewHost : Cyotek.Windows.Forms.TabControl, IViewHost
  {
    #region Fields

    private bool _isChanging;

    private ViewerType _viewType;

    #endregion

    #region Constructors

    public TabbedViewHost()
    {
      // Removes any pages the base control starts with, so TabCount counts only pages added
      // afterwards.
      this.TabPages.Clear();
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public TabPageCollection TabPages => base.TabPages;

    [Category("Behavior")]
    [DefaultValue(typeof(ViewerType), "None")]
    public ViewerType ViewType
    {
      get => _viewType;
      set => _viewType = value;
    }

    #endregion

    #region Methods

    public bool IsViewActive(IViewer view)
    {
      ViewerType viewType;

      viewType = this.ViewType;

      // A viewer whose type differs from ViewType is never reported active, even when the selected
      // tab has its name.
      if (viewType == view.Type)
      {
        if (this.SelectedTab != null)
        {
          return this.SelectedTab.Name == view.Name;
        }
      }

      return false;
    }

    public void SetView(IViewer view)
    {
      TabPage tabPage;

      // The lookup is by key, so the viewer's Name must equal the TabPage's Name; with no match
      // the selection is left unchanged.
      tabPage = this.TabPages[view.Name];

      if (tabPage != null)
      {
        // While _isChanging is true, OnSelected skips ActivateView; it is reset before focusing,
        // so later user selections are reported again.
        _isChanging = true;
        this.SelectedTab = tabPage;
        _isChanging = false;
        tabPage.FocusFirst();
      }
    }

    protected override void OnControlAdded(ControlEventArgs e)
    {
      // Only the first page added is cached here; other pages get their controls in OnSelecting.
      if (this.TabCount == 1)
      {
        this.Cache(this.TabPages[0]);
      }
      base.OnControlAdded(e);
    }

    protected override void OnSelected(TabControlEventArgs e)
    {
      ServiceManager serviceManager;

      serviceManager = ServiceManager.Current;

      if (e.Action == TabControlAction.Selected && e.TabPage != null && !_isChanging && serviceManager != null && serviceManager.ViewerManager.Contains(e.TabPage.Name))
      {
        IViewer view;

        view = serviceManager.ViewerManager[e.TabPage.Name];

        serviceManager.Application.ActivateView(view);
      }

      base.OnSelected(e);
    }

    protected override void OnSelecting(TabControlCancelEventArgs e)
    {
      // Caching happens before the base raises Selecting, so the page already has its control when
      // shown; a null page falls back to the first page inside Cache.
      this.Cache(e.TabPage);

      base.OnSelecting(e);
    }

    private void Cache(TabPage tabPage)
    {
      if (tabPage == null && this.TabCount > 0)
      {
        tabPage = this.TabPages[0];
      }

      // A page that already has child controls is skipped, so each page is filled at most once.
      if (tabPage != null && tabPage.Controls.Count == 0)
      {
        IViewer view;

        view = tabPage.Tag as IViewer;

        if (view != null)
        {
          Control control;

          control = null;

          try
          {
            control = view.Interface;
          }
          catch (Exception ex)
          {
            control = null;

            ExceptionManager.ProcessUserException(ex, UserExceptionStrings.CachingControlFailedTitle, string.Format(UserExceptionStrings.CachingControlFailedMessage, view.Name));
          }

          if (control != null)
          {
            ContainerControl containerControl;

            containerControl = control as ContainerControl;

            if (containerControl != null)
            {
              // Auto scaling is turned off while the control is added and docked, then set to
              // Font.
              containerControl.AutoScaleMode = AutoScaleMode.None;
            }

            tabPage.Controls.Add(control);
            control.Dock = DockStyle.Fill;

            if (containerControl != null)
            {
              containerControl.AutoScaleMode = AutoScaleMode.Font;
            }

            IViewerInterface viewerInterface;

            // A direct cast: an interface control that does not implement IViewerInterface throws
            // InvalidCastException after it is already on the page.
            viewerInterface = (IViewerInterface)control;

            // OnStartupComplete runs before Initialize, so the control is told about startup
            // before it receives its view.
            viewerInterface.OnStartupComplete();
            viewerInterface.Initialize(view);
          }
        }
      }
    }

    #endregion
  }
}
