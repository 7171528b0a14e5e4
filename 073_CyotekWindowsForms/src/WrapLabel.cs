using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Windows.Forms.Design;

namespace Cyotek.Windows.Forms
{
  /// <summary>An extended Label control which always applies Word Wrapping regardless of the control's size.</summary>
  [Designer(typeof(WrapLabelDesigner))]
  public class WrapLabel : Label
  {
    #region Public Constructors

    /// <summary>Initializes a new instance of the <see cref="WrapLabel" /> class.</summary>
    public WrapLabel()
    {
      // This is set through base because the override's getter always reports false. Height is
      // managed by FitToContents instead.
      base.AutoSize = false;
    }

    #endregion Public Constructors

    #region Public Properties

    /// <summary>Gets or sets a value indicating whether the control is automatically resized to display its entire contents.</summary>
    /// <returns>true if the control adjusts its width to closely fit its contents; otherwise, false. The default is false.</returns>
    [Browsable(false)]
    [DefaultValue(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public override bool AutoSize
    {
      // just make sure we can't set design time
      get { return false; }
      // The setter still forwards to Label, but every reader, including the designer, sees false.
      set { base.AutoSize = value; }
    }

    #endregion Public Properties

    #region Protected Methods

    /// <summary>Fits to contents.</summary>
    protected virtual void FitToContents()
    {
      Size preferredSize;

      // A zero height leaves the height unconstrained, so the text wraps at the current width.
      // Only Height is assigned, so the width never changes here.
      preferredSize = this.GetPreferredSize(new Size(this.Width, 0));
      this.Height = preferredSize.Height;
    }

    /// <summary>Raises the <see cref="Control.FontChanged" /> event.</summary>
    /// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);
      // Font, padding and text all change how many lines the wrapped text needs, so each one
      // refits the height.
      this.FitToContents();
    }

    /// <summary>Raises the <see cref="Control.PaddingChanged" /> event.</summary>
    /// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
    protected override void OnPaddingChanged(EventArgs e)
    {
      base.OnPaddingChanged(e);
      this.FitToContents();
    }

    /// <summary>Raises the <see cref="Control.Resize" /> event.</summary>
    /// <param name="e">A <see cref="EventArgs" /> that contains the event data.</param>
    protected override void OnResize(EventArgs e)
    {
      base.OnResize(e);
      // Setting Height in FitToContents raises Resize again. With the width unchanged, the next
      // pass computes the same height, so no further resize follows.
      this.FitToContents();
    }

    /// <summary>Raises the <see cref="Control.TextChanged" /> event.</summary>
    /// <param name="e">An <see cref="EventArgs" /> that contains the event data.</param>
    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);
      this.FitToContents();
    }

    #endregion Protected Methods
  }
}
