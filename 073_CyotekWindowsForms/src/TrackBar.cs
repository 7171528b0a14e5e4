namespace Cyotek.Windows.Forms
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  public class TrackBar : System.Windows.Forms.TrackBar
  {
    #region Constructors

    #endregion

    #region Events

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override Color BackColor
    {
      get { return base.BackColor; }
      set
      {
        // Set the BackColor as normal.
        base.BackColor = value;
      }
    }

    #endregion

    #region Methods

    protected override void OnCreateControl()
    {
      // Set the style on the control
      this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
      if (this.Parent != null)
      {
        this.BackColor = this.Parent.BackColor;
      }

      // Let the normal events occur
      base.OnCreateControl();
    }

    protected override void OnParentBackColorChanged(EventArgs e)
    {
      // Turn the controls background color into the parents background color.
      if (this.Parent != null && this.GetStyle(ControlStyles.SupportsTransparentBackColor))
        this.BackColor = this.Parent.BackColor;

      // Let the normal events occur.
      base.OnParentBackColorChanged(e);
    }

    #endregion
  }
}
