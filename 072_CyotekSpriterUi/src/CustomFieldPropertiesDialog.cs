/*
 * Edits the name and type of one custom field in a modal dialog. The two-argument constructor
 * loads the field's name and type into the text box and drop-down. On OK the name is validated
 * against the collection, and only when it passes are the name and type written back and the
 * dialog closed with OK. A failed check shows a warning and leaves the field unchanged.
 */
#region Imports

using System;
using System.Windows.Forms;

#endregion

namespace Cyotek.Spriter.Ui
{
  /// <summary>
  /// Provides a dialog to edit custom field values.
  /// </summary>
  public sealed class CustomFieldPropertiesDialog : Form
  {
    #region Fields

    private Button _cancelButton;
    private Label _nameLabel;
    private TextBox _textBox;
    private Button _okDialogButton;
    private ComboBox _typeDropDown;
    private Label _typeLabel;
    private CustomField _customField;
    private CustomFieldCollection _customFields;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="CustomFieldPropertiesDialog"/> class.
    /// </summary>
    public CustomFieldPropertiesDialog()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="CustomFieldPropertiesDialog"/> class.
    /// </summary>
    /// <param name="customFields">The custom fields.</param>
    /// <param name="customField">The custom field to edit.</param>
    public CustomFieldPropertiesDialog(CustomFieldCollection customFields, CustomField customField) : this()
    {
      this.CustomFields = customFields;
      this.CustomField = customField;
      _textBox.Text = customField.Name;
      // The drop-down index is the type value minus one, so type 3 selects index 2; OK reverses
      // this by adding one to the selected index.
      _typeDropDown.SelectedIndex = (int)customField.Type - 1;
      _textBox.SelectAll();
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets the model for the dialog.
    /// </summary>
    /// <value>
    /// A <see cref="CustomField"/> containing the model for the dialog.
    /// </value>
    public CustomField CustomField
    {
      get { return _customField; }
      set { _customField = value; }
    }

    /// <summary>
    /// Gets or sets the custom fields.
    /// </summary>
    /// <value>
    /// The custom fields.
    /// </value>
    public CustomFieldCollection CustomFields
    {
      get { return _customFields; }
      set { _customFields = value; }
    }

    #endregion

    #region Event Methods

    private void CancelButtonClickHandler( object sender, EventArgs e )
    {
      this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.Close();
    }

    private void OkButtonClickHandler( object sender, EventArgs e )
    {
      string name = _textBox.Text;
      string message;

      this.ValidateName(name, out message);

      if (!string.IsNullOrEmpty(message))
      {
        MessageBox.Show(message, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        // Resetting to None keeps the modal dialog open so the user can correct the input.
        this.DialogResult = System.Windows.Forms.DialogResult.None;
      }
      else
      {
        this.CustomField.Name = name;
        this.CustomField.Type = (CustomFieldType)(_typeDropDown.SelectedIndex + 1);
        this.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.Close();
      } // if
    }

    /// <summary>
    /// Leaves message null when the name is acceptable. Checks run in order and only the first
    /// failure is reported: an empty name, then no type selected, then a name clash.
    /// </summary>
    private void ValidateName(string name, out string message)
    {
      message = null;
      if (string.IsNullOrEmpty(name))
      {
        message = "Name cannot be empty";
      }
      else if (_typeDropDown.SelectedIndex == -1)
      {
        message = "Select a type";
      }
      else if (this.CustomFields.Contains(name))
      {
        CustomField customField;

        customField = this.CustomFields[name];

        // A match counts as a clash when it is a different entry from the field being edited, or
        // when the edited field is not in the collection at all. Keeping a field's own current
        // name passes.
        if (customField != null && (this.CustomFields.IndexOf(customField) != this.CustomFields.IndexOf(this.CustomField) || this.CustomFields.IndexOf(this.CustomField) == -1))
        {
          message = "Name already used";
        } // if
      } // if
    }


    #endregion

    #region Methods

    private void InitializeComponent()
    {
      _typeDropDown = new ComboBox();
      _okDialogButton = new Button();
      _cancelButton = new Button();
      _typeLabel = new Label();
      _textBox = new TextBox();
      _nameLabel = new Label();
      this.SuspendLayout();
      // 
      // _typeDropDown
      // 
      _typeDropDown.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      _typeDropDown.Items.AddRange(new object[] { global::q.ui(30877) });
      _typeDropDown.Location = new System.Drawing.Point(12, 70);
      _typeDropDown.Name = global::q.ui(31657);
      _typeDropDown.Size = new System.Drawing.Size(164, 21);
      _typeDropDown.TabIndex = 3;
      // 
      // _okDialogButton
      // 
      _okDialogButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      _okDialogButton.Location = new System.Drawing.Point(283, 117);
      _okDialogButton.Name = global::q.ui(30825);
      _okDialogButton.Size = new System.Drawing.Size(75, 23);
      _okDialogButton.TabIndex = 4;
      _okDialogButton.Text = global::q.ui(30997);
      _okDialogButton.UseVisualStyleBackColor = true;
      _okDialogButton.Click += new System.EventHandler(this.OkButtonClickHandler);
      // 
      // _cancelButton
      // 
      _cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      _cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      _cancelButton.Location = new System.Drawing.Point(364, 117);
      _cancelButton.Name = global::q.ui(31642);
      _cancelButton.Size = new System.Drawing.Size(75, 23);
      _cancelButton.TabIndex = 5;
      _cancelButton.Text = global::q.ui(31631);
      _cancelButton.UseVisualStyleBackColor = true;
      _cancelButton.Click += new System.EventHandler(this.CancelButtonClickHandler);
      // 
      // _typeLabel
      // 
      _typeLabel.AutoSize = true;
      _typeLabel.Location = new System.Drawing.Point(9, 54);
      _typeLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
      _typeLabel.Name = global::q.ui(31124);
      _typeLabel.Size = new System.Drawing.Size(34, 13);
      _typeLabel.TabIndex = 2;
      _typeLabel.Text = global::q.ui(30866);
      // 
      // _textBox
      // 
      _textBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      _textBox.Location = new System.Drawing.Point(12, 25);
      _textBox.Name = global::q.ui(31653);
      _textBox.Size = new System.Drawing.Size(427, 20);
      _textBox.TabIndex = 1;
      // 
      // _nameLabel
      // 
      _nameLabel.AutoSize = true;
      _nameLabel.Location = new System.Drawing.Point(9, 9);
      _nameLabel.Name = global::q.ui(31168);
      _nameLabel.Size = new System.Drawing.Size(38, 13);
      _nameLabel.TabIndex = 0;
      _nameLabel.Text = global::q.ui(31030);
      // 
      // CustomFieldPropertiesDialog
      // 
      this.AcceptButton = _okDialogButton;
      this.CancelButton = _cancelButton;
      this.ClientSize = new System.Drawing.Size(451, 152);
      this.Controls.Add(_typeDropDown);
      this.Controls.Add(_okDialogButton);
      this.Controls.Add(_typeLabel);
      this.Controls.Add(_cancelButton);
      this.Controls.Add(_textBox);
      this.Controls.Add(_nameLabel);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = global::q.ui(31025);
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = global::q.ui(30814);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
