using System.Windows.Forms.Design;

namespace Cyotek.Windows.Forms.Design
{
  /// <summary>Designer for the <see cref="StockIcon" /> control.</summary>
  public class StockIconDesigner : ControlDesigner
  {
    #region Public Properties

    /// <summary>Gets the selection rules that indicate the movement capabilities of a component.</summary>
    /// <value>A bitwise combination of the <see cref="SelectionRules" /> values.</value>
    public override SelectionRules SelectionRules
    {
      // Visible and movable only, with no sizing grips, so the control cannot be resized by
      // dragging in the designer.
      get { return SelectionRules.Visible | SelectionRules.Moveable; }
    }

    #endregion Public Properties
  }
}
