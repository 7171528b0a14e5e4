/*
 * Replaces the default right-click handling of a tool strip panel with the application's toolbar
 * context menu. WndProc keeps WM_CONTEXTMENU from the base class. The handler takes the menu
 * registered under CommandToolStripStatusItems.ContextMenuName, or has the window's MenuManager
 * build one, and shows it at the click point. Nothing shows unless the panel sits on a
 * WindowsFormsApplicationWindow.
 */
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Win32;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  internal sealed class ContextMenuToolStripPanel : ToolStripPanel
  {
    #region Constants

    private const int WM_CONTEXTMENU = 0x007B;

    #endregion

    #region Overridden Methods

    protected override void WndProc(ref Message m)
    {
      if (m.Msg == WM_CONTEXTMENU)
      {
        this.ContextMenuHandler(ref m);
      }
      else
      {
        base.WndProc(ref m);
      }
    }

    #endregion

    private void ContextMenuHandler(ref Message m)
    {
      WindowsFormsApplicationWindow applicationInstance;

      applicationInstance = this.FindForm() as WindowsFormsApplicationWindow;
      if (applicationInstance != null)
      {
        WindowsFormsApplicationWindow form;

        form = applicationInstance;
        if (form != null)
        {
          ICommandBar commandBar;
          bool hasContextMenu;

          hasContextMenu = form.Application.ContextMenus.TryGetValue(CommandToolStripStatusItems.ContextMenuName, out commandBar);

          if (!hasContextMenu)
          {
            commandBar = applicationInstance.MenuManager.InitializeToolbarsContextMenu();
          }

          if (commandBar != null)
          {
            int x;
            int y;
            Point windowLocation;

            // lParam holds screen coordinates in its low and high words; Show expects a point
            // relative to this panel.
            x = Win32Interop.LoWord(m.LParam);
            y = Win32Interop.HiWord(m.LParam);
            windowLocation = this.PointToClient(new Point(x, y));
            ((ContextMenuStrip)commandBar).Show(this, windowLocation);
          }
        }
      }
    }
  }
}
