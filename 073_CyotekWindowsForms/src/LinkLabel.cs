using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// A link label whose link colour changes to HoverColor while the mouse is over it and back to
  /// RegularColor (an empty colour keeps the system link colour). ImageRightPad keeps room for an
  /// image on the right.
  /// </summary>
  public class LinkLabel : System.Windows.Forms.LinkLabel
  {
    #region Fields

    private Color _hoverColor = Color.Empty;

    private int _imageRightPad;

    private Color _regularColor = Color.Empty;

    #endregion Fields

    #region Properties

    public Color HoverColor
    {
      get { return _hoverColor; }
      set { _hoverColor = value; }
    }

    [DefaultValue(0)]
    public int ImageRightPad
    {
      get { return _imageRightPad; }
      set
      {
        _imageRightPad = value;
        this.Padding = new Padding(this.Padding.Left, this.Padding.Top, value, this.Padding.Bottom);
      }
    }

    public Color RegularColor
    {
      get { return _regularColor; }
      set
      {
        _regularColor = value;

        if (!value.IsEmpty)
        {
          this.LinkColor = value;
        }
      }
    }

    #endregion Properties

    #region Methods

    protected override void OnMouseEnter(EventArgs e)
    {
      base.OnMouseEnter(e);

      if (!_hoverColor.IsEmpty)
      {
        this.LinkColor = _hoverColor;
      }
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);

      if (!_hoverColor.IsEmpty)
      {
        this.LinkColor = _regularColor.IsEmpty ? Color.FromArgb(0, 0, 255) : _regularColor;
      }
    }

    #endregion Methods
  }
}
