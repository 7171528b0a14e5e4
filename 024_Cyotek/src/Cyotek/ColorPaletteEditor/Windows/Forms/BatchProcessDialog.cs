using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cyotek.ColorPaletteEditor.Serialization;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  /// <summary>
  /// Converts a list of palette files to one writable format, writing the results to a folder.
  /// </summary>
  public class BatchProcessDialog : Dialog
  {
    #region Fields

    private readonly System.Windows.Forms.ListBox _filesListBox;

    private readonly System.Windows.Forms.ComboBox _formatComboBox;

    private readonly System.Windows.Forms.TextBox _folderTextBox;

    #endregion

    #region Constructors

    public BatchProcessDialog()
    {
      Button addButton;
      Button removeButton;
      Button okButton;
      Button cancelButton;

      this.Text = "Batch Convert Palettes";
      this.ClientSize = new Size(460, 300);
      _filesListBox = new System.Windows.Forms.ListBox { Location = new Point(12, 28), Size = new Size(350, 160), HorizontalScrollbar = true };
      addButton = new Button { Text = "&Add...", Location = new Point(373, 28) };
      addButton.Click += this.AddButtonClickHandler;
      removeButton = new Button { Text = "&Remove", Location = new Point(373, 57) };
      removeButton.Click += (sender, e) => _filesListBox.Items.Remove(_filesListBox.SelectedItem);
      _formatComboBox = new System.Windows.Forms.ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = nameof(ColorContainerSerializer.Name), Location = new Point(110, 200), Width = 252 };
      _formatComboBox.Items.AddRange(SerializationManager.WritableProviders.Cast<object>().ToArray());
      _folderTextBox = new System.Windows.Forms.TextBox { Location = new Point(110, 229), Width = 252 };
      okButton = new Button { Text = "&Convert", Location = new Point(292, 265) };
      okButton.Click += this.OkButtonClickHandler;
      cancelButton = new Button { Text = "&Cancel", DialogResult = DialogResult.Cancel, Location = new Point(373, 265) };

      this.Controls.Add(new Label { Text = "&Files:", AutoSize = true, Location = new Point(12, 9) });
      this.Controls.AddRange(new Control[] { _filesListBox, addButton, removeButton, _formatComboBox, _folderTextBox, okButton, cancelButton });
      this.Controls.Add(new Label { Text = "F&ormat:", AutoSize = true, Location = new Point(12, 203) });
      this.Controls.Add(new Label { Text = "Output f&older:", AutoSize = true, Location = new Point(12, 232) });
      this.AcceptButton = okButton;
      this.CancelButton = cancelButton;
    }

    #endregion

    #region Methods

    private void AddButtonClickHandler(object sender, EventArgs e)
    {
      using (OpenFileDialog dialog = new OpenFileDialog { Filter = SerializationManager.DefaultOpenFilter, Multiselect = true, Title = "Add Palettes" })
      {
        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
          _filesListBox.Items.AddRange(dialog.FileNames);

          if (string.IsNullOrEmpty(_folderTextBox.Text))
          {
            _folderTextBox.Text = Path.GetDirectoryName(dialog.FileName);
          }
        }
      }
    }

    private void OkButtonClickHandler(object sender, EventArgs e)
    {
      ColorContainerSerializer serializer;
      int converted;
      string errors;

      serializer = _formatComboBox.SelectedItem as ColorContainerSerializer;

      if (serializer == null || _filesListBox.Items.Count == 0 || !Directory.Exists(_folderTextBox.Text))
      {
        MessageWindow.Show("Add the files, choose a format and an existing output folder.", this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
      else
      {
        converted = 0;
        errors = string.Empty;

        foreach (string fileName in _filesListBox.Items)
        {
          try
          {
            serializer.Serialize(Path.Combine(_folderTextBox.Text, Path.ChangeExtension(Path.GetFileName(fileName), serializer.Extensions[0])), SerializationManager.LoadPalette(fileName));
            converted++;
          }
          catch (Exception ex)
          {
            errors += Environment.NewLine + Path.GetFileName(fileName) + ": " + ex.GetBaseException().Message;
          }
        }

        MessageWindow.Show(string.Format("{0} of {1} palettes converted.{2}", converted, _filesListBox.Items.Count, errors), this.Text, MessageBoxButtons.OK, errors.Length == 0 ? MessageBoxIcon.Information : MessageBoxIcon.Warning);
        this.DialogResult = DialogResult.OK;
      }
    }

    #endregion
  }
}
