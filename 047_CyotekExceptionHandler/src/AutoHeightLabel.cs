/*
 * A label that keeps its own width and resizes its height to fit its wrapped text whenever the
 * font, size or text changes. Built-in auto-sizing is forced off, so only this class decides the
 * height, while the width comes from the layout or anchors.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace Cyotek.ExceptionHandler
{
  internal class AutoHeightLabel : Label
  {
    #region Events and Delegates
    protected virtual void UpdateHeight()
    {
      // A zero height means no height limit, so the preferred height is the height the text needs
      // when it wraps at the current width. Setting Height raises OnResize again, but that second
      // pass computes the same height.
      System.Drawing.Size proposedSize = this.GetPreferredSize(new System.Drawing.Size(this.Width, 0));
      this.Height = proposedSize.Height;
    }

    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);
      UpdateHeight();
    }

    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);
      UpdateHeight();
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);
      UpdateHeight();
    }
    #endregion
    #region Constructors
    public AutoHeightLabel()
      : base()
    {
      AutoSize = false;
    }
    #region Properties
    [Browsable(false)]
    [DefaultValue(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override bool AutoSize
    {
      get
      {
        // The getter always reports false, whatever is passed to the setter, and the attributes
        // hide the property so the designer never changes it.
        return false;
      }
      set
      {
        base.AutoSize = value;
      }
    }
    #endregion
    #endregion
  }
}
