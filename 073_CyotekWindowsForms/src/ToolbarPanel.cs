using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// A tool strip panel that hosts a window's menus and tool bars along one edge.
  /// </summary>
  public class ToolbarPanel : ToolStripPanel
  {
  }
}
