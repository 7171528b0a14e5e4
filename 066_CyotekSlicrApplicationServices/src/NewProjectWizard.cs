/*
 * A dialog that builds a new SlicrProject over an image file, optionally cut into a grid, and
 * installs it as the application's active project. Browse fills the path box from an open-file
 * dialog. OK checks that the file exists, loads the image into a fresh project and auto-slices it
 * only when more than one cell is asked for. It then calls NewFile on the application before
 * assigning ActiveProject. Any exception in that sequence is reported through ExceptionManager and
 * the dialog stays open; Project exposes the created project afterwards.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ExceptionHandler;
using Cyotek.Windows.Forms;
using TextBox = System.Windows.Forms.TextBox;

namespace Cyotek.Slicr.ApplicationServices
{
  /// <summary>
  /// Creates a project over an image, optionally sliced into a grid, and makes it the active one.
  /// </summary>
  public class NewProjectWizard : Dialog, ISlicrProjectWizardHost
  {
    #region Fields

    private readonly NumericUpDown _columnsUpDown;

    private readonly TextBox _imageTextBox;

    private readonly NumericUpDown _rowsUpDown;

    /// <summary>
    /// Replaced on every OK attempt before the image is loaded, so after a failed attempt it holds
    /// that partly built project.
    /// </summary>
    private SlicrProject _project;

    #endregion

    #region Constructors

    public NewProjectWizard()
    {
      Button browseButton;
      Button okButton;
      Button cancelButton;

      this.Text = "New Project";
      _imageTextBox = new TextBox { Location = new Point(12, 30), Width = 244 };
      browseButton = new Button { Text = "&Browse...", Location = new Point(262, 28) };
      // Both counts start at 1, which the OK handler treats as "no slicing".
      _columnsUpDown = new NumericUpDown { Minimum = 1, Maximum = 1000, Value = 1, Location = new Point(120, 72) };
      _rowsUpDown = new NumericUpDown { Minimum = 1, Maximum = 1000, Value = 1, Location = new Point(120, 102) };
      okButton = new Button { Text = "OK", Location = new Point(181, 179) };
      cancelButton = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(262, 179) };
      browseButton.Click += this.BrowseButtonClickHandler;
      okButton.Click += this.OkButtonClickHandler;

      this.Controls.Add(new Label { Text = "&Image to slice:", AutoSize = true, Location = new Point(9, 12) });
      this.Controls.Add(_imageTextBox);
      this.Controls.Add(browseButton);
      this.Controls.Add(new Label { Text = "&Columns:", AutoSize = true, Location = new Point(12, 75) });
      this.Controls.Add(_columnsUpDown);
      this.Controls.Add(new Label { Text = "&Rows:", AutoSize = true, Location = new Point(12, 105) });
      this.Controls.Add(_rowsUpDown);
      this.Controls.Add(okButton);
      this.Controls.Add(cancelButton);
      this.AcceptButton = okButton;
      this.CancelButton = cancelButton;
    }

    #endregion

    #region Properties

    public SlicrProject Project => _project;

    #endregion

    #region Methods

    private void BrowseButtonClickHandler(object sender, EventArgs e)
    {
      string fileName;

      // The current text is passed as the starting file. A null or empty result means the user
      // cancelled, so the box keeps its old path.
      fileName = FileDialogHelpers.GetOpenFileName(_imageTextBox.Text, "Select Image", "Image Files|*.png;*.jpg;*.gif;*.bmp;*.tga|All Files|*.*", "png");

      if (!string.IsNullOrEmpty(fileName))
      {
        _imageTextBox.Text = fileName;
      }
    }

    private void OkButtonClickHandler(object sender, EventArgs e)
    {
      ISlicrApplication application;
      string fileName;

      fileName = _imageTextBox.Text;

      // This is checked before anything is created, so a missing path gets a plain message instead
      // of going through the exception handler.
      if (!File.Exists(fileName))
      {
        MessageWindow.Show(string.Format("The image '{0}' does not exist.", fileName), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
      else
      {
        try
        {
          _project = new SlicrProject();
          _project.LoadImage(fileName);

          // A 1 by 1 request skips AutoSlice entirely. A request such as 3 columns by 1 row passes
          // (3, 1, Grid).
          if (_columnsUpDown.Value > 1 || _rowsUpDown.Value > 1)
          {
            _project.AutoSlice((int)_columnsUpDown.Value, (int)_rowsUpDown.Value, AutoSliceMode.Grid);
          }

          application = (ISlicrApplication)ServiceManager.Current.Application;
          // NewFile runs before the assignment, so the project becomes active only after whatever
          // NewFile does to the application.
          application.NewFile();
          application.ActiveProject = _project;
          this.DialogResult = DialogResult.OK;
        }
        catch (Exception ex)
        {
          // Failures from LoadImage, AutoSlice or the application calls all land here.
          // DialogResult stays unset, so the dialog remains open for another try.
          ExceptionManager.ProcessUserException(ex, "Unable to create project", "There was a problem creating the project.");
        }
      }
    }

    #endregion
  }
}
