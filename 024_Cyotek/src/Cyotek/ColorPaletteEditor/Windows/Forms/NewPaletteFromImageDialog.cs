using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cyotek.Drawing;
using Cyotek.Drawing.Imaging.ColorReduction;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  /// <summary>
  /// Builds a palette from the colours of an image, reduced to at most the chosen number of colours.
  /// </summary>
  public class NewPaletteFromImageDialog : Dialog
  {
    #region Fields

    private readonly System.Windows.Forms.NumericUpDown _colorsUpDown;

    private readonly System.Windows.Forms.TextBox _fileNameTextBox;

    #endregion

    #region Constructors

    public NewPaletteFromImageDialog(IPaletteEditorSettings settings)
    {
      Button browseButton;
      Button okButton;
      Button cancelButton;

      this.Settings = settings;
      this.Text = "New Palette From Image";
      this.ClientSize = new Size(420, 110);
      _fileNameTextBox = new System.Windows.Forms.TextBox { Location = new Point(130, 12), Width = 196 };
      browseButton = new Button { Text = "&Browse...", Location = new Point(333, 10) };
      browseButton.Click += this.BrowseButtonClickHandler;
      _colorsUpDown = new System.Windows.Forms.NumericUpDown { Minimum = 1, Maximum = 256, Value = 256, Location = new Point(130, 41), Width = 80 };
      okButton = new Button { Text = "&OK", Location = new Point(252, 76) };
      okButton.Click += this.OkButtonClickHandler;
      cancelButton = new Button { Text = "&Cancel", DialogResult = DialogResult.Cancel, Location = new Point(333, 76) };

      this.Controls.Add(new Label { Text = "&Image:", AutoSize = true, Location = new Point(12, 15) });
      this.Controls.Add(_fileNameTextBox);
      this.Controls.Add(browseButton);
      this.Controls.Add(new Label { Text = "&Maximum colours:", AutoSize = true, Location = new Point(12, 43) });
      this.Controls.Add(_colorsUpDown);
      this.Controls.Add(okButton);
      this.Controls.Add(cancelButton);
      this.AcceptButton = okButton;
      this.CancelButton = cancelButton;
    }

    #endregion

    #region Properties

    public string FileName
    {
      get { return _fileNameTextBox.Text; }
      set { _fileNameTextBox.Text = value; }
    }

    #endregion

    #region Methods

    private void BrowseButtonClickHandler(object sender, EventArgs e)
    {
      using (OpenFileDialog dialog = new OpenFileDialog { Filter = "Images (*.png;*.bmp;*.gif;*.jpg;*.jpeg;*.tif;*.tiff)|*.png;*.bmp;*.gif;*.jpg;*.jpeg;*.tif;*.tiff|All Files (*.*)|*.*", Title = "Open Image" })
      {
        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
          this.FileName = dialog.FileName;
        }
      }
    }

    private void OkButtonClickHandler(object sender, EventArgs e)
    {
      if (!File.Exists(this.FileName))
      {
        MessageWindow.Show("The image file does not exist.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
      else
      {
        try
        {
          ArgbColor[] colors;

          using (Bitmap bitmap = new Bitmap(this.FileName))
          {
            colors = new EuclideanQuantizer().CreatePalette(bitmap.GetPixels(), bitmap.Size, Cyotek.Drawing.ColorDepth.None, (int)_colorsUpDown.Value);
          }

          this.Palette = new ColorPalette(colors.Select(color => color.ToColor()));
          this.DialogResult = DialogResult.OK;
        }
        catch (Exception ex)
        {
          MessageWindow.Show(ex);
        }
      }
    }

    #endregion
  }
}
