/*
 * A dialog that collects a slicing mode, a column and row count and a clear flag, then passes them
 * to AutoSlice on the application's active project, always with AutoSliceBoxMode.Edge. The dialog
 * closes with OK only after AutoSlice returns. If AutoSlice throws an ArgumentException, the
 * message is shown as a warning and the dialog stays open so the values can be changed. Cancel
 * closes the form through CancelButton and leaves the project untouched.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Windows.Forms;
using ComboBox = System.Windows.Forms.ComboBox;

namespace Cyotek.Slicr.ApplicationServices
{
  /// <summary>
  /// Adds a grid of slices to the active project (<see cref="SlicrProject.AutoSlice(int, int, AutoSliceMode, AutoSliceBoxMode, bool)"/>).
  /// </summary>
  public class AddSlicesWizard : Dialog, ISlicrProjectWizardHost
  {
    #region Fields

    private readonly CheckBox _clearCheckBox;

    private readonly NumericUpDown _columnsUpDown;

    private readonly ComboBox _modeComboBox;

    private readonly NumericUpDown _rowsUpDown;

    #endregion

    #region Constructors

    public AddSlicesWizard()
    {
      Button okButton;
      Button cancelButton;

      this.Text = "Add Slices";
      // The combo holds the AutoSliceMode values themselves, so the OK handler casts SelectedItem
      // straight back. Preselecting index 0 (Grid) keeps SelectedItem from being null.
      _modeComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(140, 12), Width = 150 };
      _modeComboBox.Items.AddRange(new object[] { AutoSliceMode.Grid, AutoSliceMode.Fixed });
      _modeComboBox.SelectedIndex = 0;
      // The labels say these counts are read as a width and height in Fixed mode. A minimum of 1
      // keeps zero and negative values away from AutoSlice.
      _columnsUpDown = new NumericUpDown { Minimum = 1, Maximum = 10000, Value = 2, Location = new Point(140, 42) };
      _rowsUpDown = new NumericUpDown { Minimum = 1, Maximum = 10000, Value = 2, Location = new Point(140, 72) };
      _clearCheckBox = new CheckBox { Text = "&Remove existing segments", Checked = true, AutoSize = true, Location = new Point(140, 102) };
      okButton = new Button { Text = "OK", Location = new Point(181, 179) };
      // Only Cancel carries a DialogResult of its own; OK closes the form only when its handler
      // sets DialogResult after a successful slice.
      cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(262, 179) };
      okButton.Click += this.OkButtonClickHandler;

      this.Controls.Add(new Label { Text = "&Mode:", AutoSize = true, Location = new Point(12, 15) });
      this.Controls.Add(_modeComboBox);
      this.Controls.Add(new Label { Text = "&Columns (or width):", AutoSize = true, Location = new Point(12, 45) });
      this.Controls.Add(_columnsUpDown);
      this.Controls.Add(new Label { Text = "R&ows (or height):", AutoSize = true, Location = new Point(12, 75) });
      this.Controls.Add(_rowsUpDown);
      this.Controls.Add(_clearCheckBox);
      this.Controls.Add(okButton);
      this.Controls.Add(cancelButton);
      this.AcceptButton = okButton;
      this.CancelButton = cancelButton;
    }

    #endregion

    #region Properties

    /// <summary>
    /// Read anew on each access from the application, so the project is whichever one is active
    /// when OK is pressed. The cast requires the application to implement ISlicrApplication.
    /// </summary>
    public SlicrProject Project => ((ISlicrApplication)ServiceManager.Current.Application).ActiveProject;

    #endregion

    #region Methods

    private void OkButtonClickHandler(object sender, EventArgs e)
    {
      try
      {
        // The NumericUpDown values are decimals with no fraction, so the int casts are exact
        // within 1 to 10000.
        this.Project.AutoSlice((int)_columnsUpDown.Value, (int)_rowsUpDown.Value, (AutoSliceMode)_modeComboBox.SelectedItem, AutoSliceBoxMode.Edge, _clearCheckBox.Checked);
        this.DialogResult = DialogResult.OK;
      }
      catch (ArgumentException ex)
      {
        // Only ArgumentException is caught here; any other exception from AutoSlice leaves this
        // handler.
        MessageWindow.Show(ex.Message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
    }

    #endregion
  }
}
