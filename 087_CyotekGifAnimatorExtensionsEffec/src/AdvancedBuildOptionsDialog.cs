/*
 * Modal dialog that shows an EffectCompilerOptions object in a property grid. The caller sets
 * Options, shows the dialog and reads the result; OK and Cancel close it with the matching
 * DialogResult.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.GifAnimator.Extensions.EffectBuilder
{
  /// <summary>
  /// Edits every build option of an effect in a property grid.
  /// </summary>
  internal sealed class AdvancedBuildOptionsDialog : BaseForm
  {
    #region Fields

    private readonly PropertyGrid _propertyGrid;

    #endregion

    #region Constructors

    public AdvancedBuildOptionsDialog()
    {
      Button okButton;
      Button cancelButton;
      FlowLayoutPanel buttonsPanel;

      this._propertyGrid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };
      okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
      cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
      buttonsPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 35 };
      // With right-to-left flow, the first button added sits rightmost, so Cancel ends up to the
      // right of OK.
      buttonsPanel.Controls.Add(cancelButton);
      buttonsPanel.Controls.Add(okButton);

      // The order matters: docking is laid out from the last added control back to the first, so
      // the bottom panel takes its strip before the grid fills the rest.
      this.Controls.Add(this._propertyGrid);
      this.Controls.Add(buttonsPanel);
      this.AcceptButton = okButton;
      this.CancelButton = cancelButton;
      this.ClientSize = new Size(360, 320);
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Advanced Build Options";
    }

    #endregion

    #region Properties

    public EffectCompilerOptions Options
    {
      get { return (EffectCompilerOptions)this._propertyGrid.SelectedObject; }
      set { this._propertyGrid.SelectedObject = value; }
    }

    #endregion
  }
}
