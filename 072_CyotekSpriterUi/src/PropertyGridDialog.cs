/*
 * Builds a dialog around a PropertyGrid bound to the given object, with a bottom strip holding an
 * OK button and a Cancel button. The grid writes each change into that object as the user edits
 * it, so the object is already changed when the dialog closes by either button. Subclasses reach
 * the grid through Grid to change which object it shows.
 */
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Windows.Forms;
using FlowLayoutPanel = System.Windows.Forms.FlowLayoutPanel;

namespace Cyotek.Spriter.Ui
{
  /// <summary>
  /// Base of the Spriter property dialogs: a property grid that edits its object in place, with OK and Cancel.
  /// </summary>
  public class PropertyGridDialog : Dialog
  {
    #region Constructors

    public PropertyGridDialog(string title, object value, string okText)
    {
      FlowLayoutPanel buttons;
      Button okButton;
      Button cancelButton;

      okButton = new Button { Text = okText, DialogResult = DialogResult.OK };
      cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
      // Right-to-left flow with Cancel added first puts Cancel at the right edge and OK just to
      // its left.
      buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 35, FlowDirection = FlowDirection.RightToLeft };
      buttons.Controls.Add(cancelButton);
      buttons.Controls.Add(okButton);

      this.Grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = value, ToolbarVisible = false };
      this.Text = title;
      this.ClientSize = new Size(400, 440);
      // The filled grid is added before the bottom-docked panel, so the panel takes its strip
      // first and the grid does not run under the buttons.
      this.Controls.Add(this.Grid);
      this.Controls.Add(buttons);
      // Enter presses OK and Escape presses Cancel, and each button's DialogResult closes the
      // dialog with that result.
      this.AcceptButton = okButton;
      this.CancelButton = cancelButton;
    }

    #endregion

    #region Properties

    protected PropertyGrid Grid { get; }

    #endregion
  }
}
