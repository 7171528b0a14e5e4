/*
 * Base for themes driven by a professional colour table. A derived class supplies a name and a
 * table, and the ITheme members take the back colour, renderer and darkness from that table while
 * fixing the fore colour, button colour and render modes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Themes
{
  public abstract class ProfessionalColorTableThemeBase : ITheme
  {
    #region Protected Properties

    protected abstract string Name { get; }

    protected abstract ProfessionalColorTable ThemeColorTable { get; }

    #endregion

    #region ITheme Interface

    Color ITheme.BackColor => this.ThemeColorTable.ToolStripDropDownBackground;

    Color ITheme.ButtonColor => Color.FromArgb(235, 235, 235);

    IListControlRenderer ITheme.ListControlRenderer => null;

    Color ITheme.ForeColor => SystemColors.ControlText;

    /// <summary>
    /// Darkness follows the back colour, which is the table's drop-down background, so a dark table
    /// gives a dark theme.
    /// </summary>
    bool ITheme.IsDark => ((ITheme)this).BackColor.IsDark();

    ToolStripRenderMode ITheme.StatusStripRenderMode => ToolStripRenderMode.ManagerRenderMode;

    string ITheme.Name => this.Name;

    /// <summary>
    /// A new renderer wrapping ThemeColorTable is created on each access.
    /// </summary>
    ToolStripRenderer ITheme.ToolStripRenderer => new ToolStripProfessionalRenderer(this.ThemeColorTable);

    ToolStripManagerRenderMode ITheme.ToolStripRenderMode => ToolStripManagerRenderMode.System;

    bool ITheme.UseVisualStyles => true;

    #endregion Properties

    #region Public Properties

    public DockPanelRenderMode DockPanelRenderMode => DockPanelRenderMode.Office2003;

    #endregion
  }
}
