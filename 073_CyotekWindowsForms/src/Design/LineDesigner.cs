/*
 * Designer that lets a Line be moved but resized only along its length, choosing handles from the
 * control's orientation.
 */
using System.Windows.Forms.Design;

namespace Cyotek.Windows.Forms.Design
{
  public class LineDesigner : ControlDesigner
  {
    #region Overridden Properties

    public override SelectionRules SelectionRules
    {
      get
      {
        SelectionRules rules = SelectionRules.Visible | SelectionRules.Moveable;

        if ((Control as Line).Orientation == LineOrientation.Horizontal)
        {
          rules |= SelectionRules.LeftSizeable | SelectionRules.RightSizeable;
        }
        else
        {
          rules |= SelectionRules.TopSizeable | SelectionRules.BottomSizeable;
        }

        return rules;
      }
    }

    #endregion
  }
}
