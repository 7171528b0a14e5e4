using System;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.ExceptionHandler
{
  /// <summary>
  /// A link label that changes its link colour while the mouse is over it or pressing it; an
  /// empty colour keeps the normal link colour.
  /// </summary>
  internal class HelpLinkLabel : LinkLabel
  {
    #region Fields

    private Color _normalColor;

    #endregion

    #region Properties

    public Color HoverForeColor { get; set; }

    public Color PressedForeColor
    {
      get { return this.ActiveLinkColor; }
      set
      {
        if (!value.IsEmpty)
        {
          this.ActiveLinkColor = value;
        }
      }
    }

    #endregion

    #region Methods

    protected override void OnMouseEnter(EventArgs e)
    {
      _normalColor = this.LinkColor;

      if (!this.HoverForeColor.IsEmpty)
      {
        this.LinkColor = this.HoverForeColor;
      }

      base.OnMouseEnter(e);
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      if (!_normalColor.IsEmpty)
      {
        this.LinkColor = _normalColor;
      }

      base.OnMouseLeave(e);
    }

    #endregion
  }
}
