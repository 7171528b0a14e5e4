/*
 * Builds a one-off context menu for file system items with open, open in Explorer and properties
 * commands, each acting on one full path.
 */
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Cyotek.IO;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// The context menu of files and folders in the tree: open, show in Explorer, properties.
  /// </summary>
  internal sealed class ShellContextMenu
  {
    #region Methods

    public void ShowContextMenu(FileSystemInfo[] items, Point location)
    {
      ContextMenuStrip menu;
      string path;

      // Only items[0] is used, so the array needs at least one element.
      path = items[0].FullName;
      menu = new ContextMenuStrip();
      menu.Items.Add("&Open", null, (sender, e) => Process.Start(path));
      menu.Items.Add("Open in &Explorer", null, (sender, e) => WindowsExplorer.OpenObjectInExplorer(path));
      menu.Items.Add("P&roperties", null, (sender, e) => ShellUi.ShowPropertiesDialog(path));
      // Dispose is deferred with BeginInvoke so the menu is not destroyed while its own Closed
      // event is still running.
      menu.Closed += (sender, e) => menu.BeginInvoke((MethodInvoker)menu.Dispose);
      menu.Show(location);
    }

    #endregion Methods
  }
}
