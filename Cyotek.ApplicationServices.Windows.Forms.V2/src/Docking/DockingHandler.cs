/*
 * Exposes DockPanelSuite's content handler under the framework's types and names. Each member
 * either converts between the framework's DockArea or DockState and DockPanelSuite's enums with a
 * plain cast, or renames a base member. Nothing is stored here; all state stays in
 * DockContentHandler.
 */
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using DockArea = Cyotek.ApplicationServices.DockArea;
using FrameworkDockState = Cyotek.ApplicationServices.DockState;

namespace Cyotek.Windows.Forms.Docking
{
  /// <summary>
  /// The DockPanelSuite content handler of a <see cref="IDockableForm"/>, with the framework's
  /// dock states and areas (both share DockPanelSuite's values).
  /// </summary>
  public class DockingHandler : DockContentHandler
  {
    #region Constructors

    public DockingHandler(Form form, GetPersistStringCallback getPersistStringCallback)
      : base(form, getPersistStringCallback)
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// This and FloatingPane and IsFloating only rename the base members AllowEndUserDocking,
    /// FloatPane and IsFloat.
    /// </summary>
    public bool AllowUserDocking
    {
      get { return this.AllowEndUserDocking; }
      set { this.AllowEndUserDocking = value; }
    }

    public new DockArea DockAreas
    {
      get { return (DockArea)base.DockAreas; }
      set { base.DockAreas = (WeifenLuo.WinFormsUI.Docking.DockAreas)value; }
    }

    public new DockPanel DockPanel
    {
      // A panel that is not this library's DockPanel reads back as null, even while the form is
      // docked in it.
      get { return base.DockPanel as DockPanel; }
      set { base.DockPanel = value; }
    }

    public new FrameworkDockState DockState
    {
      get { return (FrameworkDockState)base.DockState; }
      set { base.DockState = (DockState)value; }
    }

    public DockPane FloatingPane
    {
      get { return this.FloatPane; }
      set { this.FloatPane = value; }
    }

    public bool IsFloating
    {
      get { return this.IsFloat; }
      set { this.IsFloat = value; }
    }

    public new FrameworkDockState ShowHint
    {
      get { return (FrameworkDockState)base.ShowHint; }
      set { base.ShowHint = (DockState)value; }
    }

    public new FrameworkDockState VisibleState
    {
      get { return (FrameworkDockState)base.VisibleState; }
      set { base.VisibleState = (DockState)value; }
    }

    #endregion

    #region Methods

    public bool IsDockStateValid(FrameworkDockState dockState)
    {
      // The cast picks the base overload. Without it, the call would resolve to this method again
      // and recurse without end; Show below relies on the same cast.
      return this.IsDockStateValid((DockState)dockState);
    }

    public void Show(DockPanel dockPanel, FrameworkDockState dockState)
    {
      this.Show(dockPanel, (DockState)dockState);
    }

    #endregion
  }
}
