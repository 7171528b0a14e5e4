using System.Windows.Forms.Design;

namespace Cyotek.Windows.Forms.Design
{
  /// <summary>Designer for the <see cref="LinkLabel" /> control.</summary>
  public class LinkLabelDesigner : ControlDesigner
  {
    #region Public Properties

    /// <summary>Gets the selection rules that indicate the movement capabilities of a component.</summary>
    /// <value>A bitwise combination of the <see cref="SelectionRules" /> values.</value>
    public override SelectionRules SelectionRules
    {
      get
      {
        SelectionRules rules;

        rules = SelectionRules.Visible | SelectionRules.Moveable;

        // Resize grips appear only when AutoSize is off, since an auto-sized label would reset any
        // dragged size.
        if (!this.Control.AutoSize)
        {
          rules |= SelectionRules.AllSizeable;
        }

        return rules;
      }
    }

    #endregion Public Properties
  }
}
