using System.Windows.Forms.Design;

namespace Cyotek.Windows.Forms.Design
{
  /// <summary>Designer for the <see cref="WrapLabel" /> control.</summary>
  public class WrapLabelDesigner : ControlDesigner
  {
    #region Public Properties

    /// <summary>Gets the selection rules that indicate the movement capabilities of a component.</summary>
    /// <value>A bitwise combination of the <see cref="SelectionRules" /> values.</value>
    public override SelectionRules SelectionRules
    {
      // Only horizontal grips are offered because WrapLabel sets its own height from its width in
      // FitToContents.
      get { return SelectionRules.Visible | SelectionRules.Moveable | SelectionRules.LeftSizeable | SelectionRules.RightSizeable; }
    }

    #endregion Public Properties
  }
}
