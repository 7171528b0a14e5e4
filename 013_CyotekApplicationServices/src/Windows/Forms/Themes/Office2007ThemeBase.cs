/*
 * Adapts an Office 2007 colour scheme to ITheme. The constructor builds the colour table once from
 * the scheme, and the explicit interface members derive colours, name, darkness and renderers from
 * it.
 */
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Themes
{
  public abstract class Office2007ThemeBase : ITheme
  {
    #region Constructors

    protected Office2007ThemeBase(Office2007Theme scheme)
    {
      this.ColorTable = Office2007ColorTable.Create(scheme);
      this.Theme = scheme;
    }

    #endregion Constructors

    #region Public Properties

    public Office2007ColorTable ColorTable { get; protected set; }

    public Office2007Theme Theme { get; protected set; }

    #endregion Public Properties

    #region Interface Properties

    Color ITheme.BackColor => this.ColorTable.BaseColor;

    Color ITheme.ButtonColor => Color.FromArgb(235, 235, 235);

    Color ITheme.ForeColor => SystemColors.ControlText;

    /// <summary>
    /// Only the Black scheme is reported as dark.
    /// </summary>
    bool ITheme.IsDark => this.Theme == Office2007Theme.Black;

    IListControlRenderer ITheme.ListControlRenderer => null;

    /// <summary>
    /// The name is the enum member name, so Office2007Theme.Blue gives "Blue".
    /// </summary>
    string ITheme.Name => this.Theme.ToString();

    ToolStripRenderMode ITheme.StatusStripRenderMode => ToolStripRenderMode.ManagerRenderMode;

    /// <summary>
    /// Each read creates a new renderer from the stored scheme and colour table.
    /// </summary>
    ToolStripRenderer ITheme.ToolStripRenderer => new Office2007ToolStripRenderer(this.Theme, this.ColorTable);

    ToolStripManagerRenderMode ITheme.ToolStripRenderMode => ToolStripManagerRenderMode.System;

    bool ITheme.UseVisualStyles => true;

    #endregion Interface Properties
  }
}
