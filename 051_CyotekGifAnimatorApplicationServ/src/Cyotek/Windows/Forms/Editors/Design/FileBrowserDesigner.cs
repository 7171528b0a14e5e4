/*
 * Tells the Windows Forms designer which resize handles to offer for the file browser control,
 * which can always be shown and moved and whose resizing depends on AutoSize.
 */
namespace Cyotek.Windows.Forms.Editors.Design
{
  /// <summary>
  /// Provides the designer implementation for the <see cref="FileBrowserTextBox"/> class.
  /// </summary>
  internal sealed class FileBrowserDesigner : System.Windows.Forms.Design.ControlDesigner
  {
    #region Public Properties

    public override System.Windows.Forms.Design.SelectionRules SelectionRules
    {
      get
      {
        System.Windows.Forms.Design.SelectionRules rules;

        rules = System.Windows.Forms.Design.SelectionRules.Visible | System.Windows.Forms.Design.SelectionRules.Moveable;

        // With AutoSize on, the control sets its own height, so only the left and right edges get
        // handles.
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

    #endregion Public Properties
  }
}
