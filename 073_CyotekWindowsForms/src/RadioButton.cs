/*
 * Extends the standard radio button in two ways: double-clicks raise a public MouseDoubleClick
 * event, and the preferred size grows to fit an assigned image. The constructor turns on
 * double-click handling, and OnMouseDoubleClick passes each double click on to this event's
 * subscribers.
 */
namespace Cyotek.Windows.Forms
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Windows.Forms;

  public class RadioButton : System.Windows.Forms.RadioButton
  {
    #region Fields

    #endregion

    #region Constructors

    public RadioButton()
    {
      // With StandardDoubleClick off, double clicks would not reach OnMouseDoubleClick, so the
      // event below would never fire.
      this.SetStyle(ControlStyles.StandardClick | ControlStyles.StandardDoubleClick, true);
    }

    #endregion

    #region Events

    /// <summary>
    /// Hides the inherited event so it appears in the designer.
    /// </summary>
    [Browsable(true)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    public new event MouseEventHandler MouseDoubleClick;

    #endregion

    #region Methods

    public override Size GetPreferredSize(Size proposedSize)
    {
      Size preferredSize;
      TextImageRelation textImageRelation;

      preferredSize = base.GetPreferredSize(proposedSize);

      if (this.Image != null)
      {
        textImageRelation = this.TextImageRelation;

        switch (textImageRelation)
        {
          case TextImageRelation.ImageAboveText:  // Both have same behaviour
          case TextImageRelation.TextAboveImage:
            // For stacked layouts the full image height is added, e.g. a base height of 17 with a
            // 32-pixel image gives 49.
            preferredSize = new Size(preferredSize.Width, preferredSize.Height + this.Image.Height);
            break;

          // Treat everything else the same
          default:
            // For side-by-side layouts the height becomes at least the image height plus 10, e.g.
            // 17 with a 32-pixel image gives 42.
            preferredSize = new Size(preferredSize.Width , Math.Max(preferredSize.Height, this.Image.Height + 10));
            break;
        }
      }

      return preferredSize;
    }

    protected override void OnMouseDoubleClick(MouseEventArgs e)
    {
      base.OnMouseDoubleClick(e);

      // If any event handlers are currently bound to this event..
      if (this.MouseDoubleClick != null)
      {
        // ..invoke the event
        this.MouseDoubleClick(this, e);
      }
    }

    #endregion
  }
}
