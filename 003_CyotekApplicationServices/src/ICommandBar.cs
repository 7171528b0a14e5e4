/*
 * A named bar of command bar items that docks to an alignment, can be enabled or hidden, and can
 * be shown at a point.
 */
using System.Drawing;

namespace Cyotek.ApplicationServices
{
  public interface ICommandBar : IApplicationComponent, ICommandBarItemsHost
  {
    #region  Properties

    DockAlignment DockAlignment { get; set; }

    bool Enabled { get; set; }

    string Name { get; set; }

    string Text { get; set; }

    bool Visible { get; set; }

    #endregion

    #region  Methods

    void Show(Point point);
    #endregion
  }
}
