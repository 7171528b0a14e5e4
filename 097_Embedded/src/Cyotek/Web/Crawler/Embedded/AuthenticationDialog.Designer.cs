using System.ComponentModel;
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Embedded
{
  /// <summary>
  /// Defines a dialog that can be used to get authentication credentials
  /// </summary>
  partial class AuthenticationDialog
  {
    #region  Windows Form Designer generated code

    /// <summary>
    /// Initialise the dialog
    /// </summary>
    private void InitializeComponent()
    {
      this._uriTextBox = new global::System.Windows.Forms.TextBox();
      this._databaseLabel = new global::System.Windows.Forms.Label();
      this._databaseTextBox = new global::System.Windows.Forms.TextBox();
      this._passwordLabel = new global::System.Windows.Forms.Label();
      this._passwordTextBox = new global::System.Windows.Forms.TextBox();
      this._submitButton = new global::System.Windows.Forms.Button();
      this._cancelButton = new global::System.Windows.Forms.Button();
      this.SuspendLayout();
      this._uriTextBox.Anchor = ((global::System.Windows.Forms.AnchorStyles)(((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left) 
            | global::System.Windows.Forms.AnchorStyles.Right)));
      this._uriTextBox.BorderStyle = global::System.Windows.Forms.BorderStyle.None;
      this._uriTextBox.Location = new global::System.Drawing.Point(12, 12);
      this._uriTextBox.Multiline = true;
      this._uriTextBox.Name = "uriTextBox";
      this._uriTextBox.ReadOnly = true;
      this._uriTextBox.ScrollBars = global::System.Windows.Forms.ScrollBars.Vertical;
      this._uriTextBox.Size = new global::System.Drawing.Size(412, 71);
      this._uriTextBox.TabIndex = 6;
      this._uriTextBox.Text = "The site {0} is requesting authentication credentials for realm \"{1}\".";
      // 
      // _databaseLabel
      // 
      this._databaseLabel.AutoSize = true;
      this._databaseLabel.Location = new global::System.Drawing.Point(12, 86);
      this._databaseLabel.Name = "userNameTextBox";
      this._databaseLabel.Size = new global::System.Drawing.Size(61, 13);
      this._databaseLabel.TabIndex = 0;
      this._databaseLabel.Text = "Database:";
      // 
      // _databaseTextBox
      // 
      this._databaseTextBox.Anchor = ((global::System.Windows.Forms.AnchorStyles)(((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left) 
            | global::System.Windows.Forms.AnchorStyles.Right)));
      this._databaseTextBox.Location = new global::System.Drawing.Point(15, 102);
      this._databaseTextBox.Name = "databaseTextBox";
      this._databaseTextBox.Size = new global::System.Drawing.Size(412, 20);
      this._databaseTextBox.TabIndex = 1;
      // 
      // _passwordLabel
      // 
      this._passwordLabel.AutoSize = true;
      this._passwordLabel.Location = new global::System.Drawing.Point(12, 134);
      this._passwordLabel.Margin = new global::System.Windows.Forms.Padding(3, 9, 3, 0);
      this._passwordLabel.Name = "passwordLabel";
      this._passwordLabel.Size = new global::System.Drawing.Size(56, 13);
      this._passwordLabel.TabIndex = 2;
      this._passwordLabel.Text = "Password:";
      // 
      // _passwordTextBox
      // 
      this._passwordTextBox.Anchor = ((global::System.Windows.Forms.AnchorStyles)(((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left) 
            | global::System.Windows.Forms.AnchorStyles.Right)));
      this._passwordTextBox.Location = new global::System.Drawing.Point(15, 150);
      this._passwordTextBox.Name = "passwordTextBox";
      this._passwordTextBox.PasswordChar = '*';
      this._passwordTextBox.Size = new global::System.Drawing.Size(412, 20);
      this._passwordTextBox.TabIndex = 3;
      this._passwordTextBox.UseSystemPasswordChar = true;
      // 
      // _submitButton
      // 
      this._submitButton.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right)));
      this._submitButton.Location = new global::System.Drawing.Point(268, 201);
      this._submitButton.Name = "submitButton";
      this._submitButton.Size = new global::System.Drawing.Size(75, 23);
      this._submitButton.TabIndex = 4;
      this._submitButton.Text = "OK";
      this._submitButton.UseVisualStyleBackColor = true;
      this._submitButton.Click += new global::System.EventHandler(this.SubmitButton_Click);
      // 
      // _cancelButton
      // 
      this._cancelButton.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right)));
      this._cancelButton.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
      this._cancelButton.Location = new global::System.Drawing.Point(349, 201);
      this._cancelButton.Name = "cancelButton";
      this._cancelButton.Size = new global::System.Drawing.Size(75, 23);
      this._cancelButton.TabIndex = 5;
      this._cancelButton.Text = "Cancel";
      this._cancelButton.UseVisualStyleBackColor = true;
      this._cancelButton.Click += new global::System.EventHandler(this.CancelButton_Click);
      // 
      // PasswordForm
      // 
      this.AcceptButton = this._submitButton;
      this.CancelButton = this._cancelButton;
      this.ClientSize = new global::System.Drawing.Size(436, 236);
      this.Controls.Add(this._databaseLabel);
      this.Controls.Add(this._databaseTextBox);
      this.Controls.Add(this._cancelButton);
      this.Controls.Add(this._passwordLabel);
      this.Controls.Add(this._submitButton);
      this.Controls.Add(this._passwordTextBox);
      this.Controls.Add(this._uriTextBox);
      this.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "PasswordForm";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Authentication Required";
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
