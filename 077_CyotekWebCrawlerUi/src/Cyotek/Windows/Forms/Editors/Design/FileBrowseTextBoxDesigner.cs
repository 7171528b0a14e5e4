using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace Cyotek.Windows.Forms.Editors.Design
{
  /// <summary>Provides a designer for <see cref="T:Cyotek.Windows.Forms.Editors.FileBrowseTextBox"></see></summary>
  internal sealed class FileBrowseTextBoxDesigner : ControlDesigner
  {
    /// <summary>Gets the selection rules for the designed component.</summary>
    /// <returns>A bitwise combination of <see cref="T:System.Windows.Forms.Design.SelectionRules"></see> values indicating the selection rules for the designed component.</returns>
    public override SelectionRules SelectionRules
    {
      get
      {
        // A control with AutoSize on can only be resized horizontally, because UpdateLayout sets
        // its height.
        SelectionRules selectionRules = SelectionRules.Visible | SelectionRules.Moveable;
        if (base.Control.AutoSize)
        {
          selectionRules |= (SelectionRules.LeftSizeable | SelectionRules.RightSizeable);
        }
        else
        {
          // With AutoSize off, every edge can be dragged.
          selectionRules |= SelectionRules.AllSizeable;
        }
        return selectionRules;
      }
    }
  }
}
