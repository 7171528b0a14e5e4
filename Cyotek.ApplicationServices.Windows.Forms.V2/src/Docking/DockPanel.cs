using System.Linq;
using DocumentStyle = Cyotek.ApplicationServices.DocumentStyle;
using DockState = Cyotek.ApplicationServices.DockState;

namespace Cyotek.Windows.Forms.Docking
{
  /// <summary>
  /// The DockPanelSuite panel under the framework's names: it takes the framework's document
  /// style and follows the render mode of <see cref="DockPanelManager"/>.
  /// </summary>
  public class DockPanel : WeifenLuo.WinFormsUI.Docking.DockPanel
  {
    #region Constructors

    public DockPanel()
    {
      DockPanelManager.Register(this);
    }

    #endregion

    #region Properties

    public new DocumentStyle DocumentStyle
    {
      get { return (DocumentStyle)base.DocumentStyle; }
      set { base.DocumentStyle = (WeifenLuo.WinFormsUI.Docking.DocumentStyle)value; }
    }

    #endregion
  }

  public static class DockPanelExtensions
  {
    #region Methods

    /// <summary>
    /// The first pane of the panel in the given state, or null.
    /// </summary>
    public static DockPane Find(this WeifenLuo.WinFormsUI.Docking.DockPaneCollection panes, DockState dockState)
    {
      return panes.FirstOrDefault(pane => pane.DockState == (WeifenLuo.WinFormsUI.Docking.DockState)dockState);
    }

    #endregion
  }
}
