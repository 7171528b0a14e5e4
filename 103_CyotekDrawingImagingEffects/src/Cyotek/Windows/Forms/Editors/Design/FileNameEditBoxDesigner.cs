/*
 * Sets the design-time handles for the file name edit box: it can always be moved and is always
 * visible, and which edges can be dragged depends on AutoSize.
 */
namespace Cyotek.Windows.Forms.Editors.Design
{
  internal sealed class FileNameEditBoxDesigner : System.Windows.Forms.Design.ControlDesigner
  {
    #region Public Properties

    public override System.Windows.Forms.Design.SelectionRules SelectionRules
    {
      get
      {
        System.Windows.Forms.Design.SelectionRules rules;

        rules = System.Windows.Forms.Design.SelectionRules.Moveable | System.Windows.Forms.Design.SelectionRules.Visible;

        // With AutoSize on, the control sets its own height, so only the left and right edges can
        // be dragged.
        if (this.Control.AutoSize)
        {
          rules |= System.Windows.Forms.Design.SelectionRules.LeftSizeable | System.Windows.Forms.Design.SelectionRules.RightSizeable;
        }
        else
        {
          rules |= System.Windows.Forms.Design.SelectionRules.AllSizeable;
        }

        return rules;
      }
    }

    #endregion
  }
}
