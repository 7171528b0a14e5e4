/*
 * Supplies the stock Windows look through ITheme: system control colours, professional tool strip
 * and dock panel rendering, system status strip rendering, and visual styles on. No custom colour
 * table is offered, so ColorTable returns null.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Drawing;

namespace Cyotek.ApplicationServices.Windows.Forms.Themes
{
  [Theme("(Default)")]
  public sealed class DefaultTheme : ITheme
  {
    #region Private Member Declarations

    private ProfessionalColorTable _toolStripColorTable;

    #endregion

    #region ITheme Interface

    Color ITheme.BackColor => SystemColors.Control;

    Color ITheme.ButtonColor => SystemColors.Control;

    IDictionary<string, Color> ITheme.ColorTable => null;

    DockPanelRenderMode ITheme.DockPanelRenderMode => DockPanelRenderMode.Professional;

    Color ITheme.ForeColor => SystemColors.ControlText;

    /// <summary>
    /// Darkness is judged from the fore colour and inverted, so light text marks the theme as dark.
    /// </summary>
    bool ITheme.IsDark => !((ITheme)this).ForeColor.IsDark();

    ToolStripRenderMode ITheme.StatusStripRenderMode => ToolStripRenderMode.System;

    /// <summary>
    /// The colour table is created on first access and reused afterwards, while the renderer below
    /// is built anew on every access.
    /// </summary>
    ProfessionalColorTable ITheme.ToolStripColorTable => this._toolStripColorTable ?? (this._toolStripColorTable = new ProfessionalColorTable());

    ToolStripRenderer ITheme.ToolStripRenderer => new ToolStripProfessionalRenderer();

    ToolStripManagerRenderMode ITheme.ToolStripRenderMode => ToolStripManagerRenderMode.Professional;

    bool ITheme.UseVisualStyles => true;

    #endregion
  }
}
