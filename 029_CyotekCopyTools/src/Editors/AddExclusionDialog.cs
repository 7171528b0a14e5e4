/*
 * Modal dialog that lists file paths as check boxes. The caller sets SourceFiles, which adds every
 * path already checked. The user unchecks the paths to leave out, and after OK, Exclusions returns
 * the paths that are still checked.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Editors
{
  /// <summary>
  /// Lets the user tick which of the chosen source files become exclusion filters (used by PreviewProfileForm;
  /// missing from the part).
  /// </summary>
  public class AddExclusionDialog : Dialog
  {
    #region Fields

    private readonly CheckedListBox _filesListBox;

    #endregion

    #region Constructors

    public AddExclusionDialog()
    {
      System.Windows.Forms.FlowLayoutPanel buttons;
      Button okButton;
      Button cancelButton;

      okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
      cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
      // With RightToLeft flow the first control added sits at the right edge, so Cancel ends up to
      // the right of OK.
      buttons = new System.Windows.Forms.FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
      buttons.Controls.Add(cancelButton);
      buttons.Controls.Add(okButton);
      _filesListBox = new CheckedListBox { Dock = DockStyle.Fill, CheckOnClick = true, IntegralHeight = false };

      this.Text = "Add Exclusions";
      this.ClientSize = new System.Drawing.Size(480, 300);
      this.AcceptButton = okButton;
      this.CancelButton = cancelButton;
      // The fill control is added before the bottom-docked panel, so the panel takes its strip
      // first and the list fills the rest.
      this.Controls.Add(_filesListBox);
      this.Controls.Add(buttons);
    }

    #endregion

    #region Properties

    /// <summary>
    /// A copied list, so the result stays usable after the dialog's controls are gone.
    /// </summary>
    public IEnumerable<string> Exclusions => _filesListBox.CheckedItems.Cast<string>().ToList();

    public IEnumerable<string> SourceFiles
    {
      get { return _filesListBox.Items.Cast<string>().ToList(); }
      set
      {
        _filesListBox.Items.Clear();

        // Every item is added checked, so by default all given files become exclusions.
        foreach (string file in value)
        {
          _filesListBox.Items.Add(file, true);
        }
      }
    }

    #endregion
  }
}
