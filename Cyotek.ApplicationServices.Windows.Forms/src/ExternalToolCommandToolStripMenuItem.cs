using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Tools menu item listing the configured external tools; choosing one runs it (missing from the part).
  /// </summary>
  public class ExternalToolCommandToolStripMenuItem : ToolStripMenuItem
  {
    #region Constructors

    public ExternalToolCommandToolStripMenuItem()
      : base("E&xternal Tools")
    {
      this.DropDownItems.Add(new ToolStripMenuItem("(none)") { Enabled = false });
      this.DropDownOpening += this.DropDownOpeningHandler;
    }

    #endregion

    #region Methods

    private void DropDownOpeningHandler(object sender, EventArgs e)
    {
      ExternalToolsCollection tools;

      tools = ServiceManager.Current.Application.Tools;

      this.DropDownItems.Clear();

      if (tools != null)
      {
        foreach (ExternalTool tool in tools)
        {
          this.DropDownItems.Add(new ToolStripMenuItem(tool.Title, null, (s, a) => tool.Run()));
        }
      }

      if (this.DropDownItems.Count == 0)
      {
        this.DropDownItems.Add(new ToolStripMenuItem("(none)") { Enabled = false });
      }
    }

    #endregion
  }
}
