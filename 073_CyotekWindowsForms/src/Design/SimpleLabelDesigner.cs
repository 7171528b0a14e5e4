using System.Windows.Forms.Design;

namespace Cyotek.Windows.Forms.Design
{
  /// <summary>Designer for the <see cref="SimpleLabel" /> control.</summary>
  public class SimpleLabelDesigner : ControlDesigner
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

        // With FitToWidth set, only the left and right edges can be dragged; otherwise all edges
        // can. The cast requires the designed control to be a SimpleLabel.
        if (((SimpleLabel)this.Control).FitToWidth)
        {
          rules |= SelectionRules.LeftSizeable | SelectionRules.RightSizeable;
        }
        else
        {
          rules |= SelectionRules.AllSizeable;
        }

        return rules;
      }
    }

    #endregion Public Properties
  }
}
