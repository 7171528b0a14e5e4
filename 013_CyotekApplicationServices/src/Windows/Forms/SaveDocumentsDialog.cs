namespace Cyotek.ApplicationServices.Windows.Forms
{
  using System;
  using System.Drawing;
  using System.Linq;
  using System.Windows.Forms;

  using Cyotek.ApplicationServices.PropertySystem;

  /// <summary>
  /// Prompts the user to save dirty documents.
  /// </summary>
  internal class SaveDocumentsDialog : ApplicationDialog
  {
    #region  Fields

    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.Label _label;

    private DocumentListView _coreControls;

    private System.Windows.Forms.Button _yesButton;

    private System.Windows.Forms.Button _noButton;

    private System.Windows.Forms.Button _cancelButton;

    #endregion

    #region  Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="SaveDocumentsDialog"/> class.
    /// </summary>
    public SaveDocumentsDialog()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="SaveDocumentsDialog" /> class.
    /// </summary>
    /// <param name="documents">The documents.</param>
    public SaveDocumentsDialog(System.Collections.Generic.IEnumerable<IDocument> documents)
      : this()
    {
      // more defensive than the command itself, which is only enabled if dirty
      this._coreControls.LoadDocuments(documents.Where(d => d.IsDirty && d.CanSaveDocument()));
    }

    #endregion

    #region  Methods

    /// <summary>
    /// Releases the unmanaged resources used by the <see cref="SaveDocumentsDialog" /> and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.
    /// </param>
    protected override void Dispose(bool disposing)
    {
      // The designer container may be null when no components needed it, so only dispose it when
      // present.
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Raises the <see cref="Control.PreviewKeyDown" /> event.
    /// </summary>
    /// <param name="e">A <see cref="PreviewKeyDownEventArgs" /> that contains the event data.</param>
    protected override void OnPreviewKeyDown(PreviewKeyDownEventArgs e)
    {
      // Y and N act as shortcuts for the Yes and No buttons even without Alt; both key hooks call
      // PerformClick, so a key seen by both could click twice, though Close is triggered each
      // time.
      switch (e.KeyCode)
      {
        case Keys.Y:
          this._yesButton.PerformClick();
          break;
        case Keys.N:
          this._noButton.PerformClick();
          break;
      }

      base.OnPreviewKeyDown(e);
    }

    /// <summary>
    /// Processes a command key.
    /// </summary>
    /// <param name="e">One of the <see cref="T:System.Windows.Forms.Keys" /> values that represents the key to process.</param>
    /// <returns>
    /// true if the character was processed by the control; otherwise, false.
    /// </returns>
    protected override bool ProcessDialogKey(Keys e)
    {
      // Keys equality here means modified keys such as Ctrl+N do not match, so only the bare
      // letter clicks a button. The key is still passed to the base handler after the click.
      switch (e)
      {
        case Keys.N:
          this._noButton.PerformClick();
          break;
        case Keys.Y:
          this._yesButton.PerformClick();
          break;
      }

      return base.ProcessDialogKey(e);
    }

    /// <summary>
    /// Shared by all three buttons; each button's DialogResult has already been set on the form by
    /// the time Close runs, so the caller reads Yes, No or Cancel from the result.
    /// </summary>
    private void OnButtonClick(object sender, EventArgs e)
    {
      this.Close();
    }

    /// <summary>
    /// Initializes the component.
    /// </summary>
    private void InitializeComponent()
    {
      this._label = new System.Windows.Forms.Label();
      this._coreControls = new DocumentListView();
      this._yesButton = new System.Windows.Forms.Button();
      this._noButton = new System.Windows.Forms.Button();
      this._cancelButton = new System.Windows.Forms.Button();
      this.SuspendLayout();
      //
      // _label
      //
      this._label.AutoSize = true;
      this._label.Location = new Point(9, 9);
      this._label.Name = "_label";
      this._label.Size = new Size(183, 13);
      this._label.TabIndex = 3;
      this._label.Text = "Select documents to be saved before quitting:";
      //
      // CultureAndUi
      //
      this._coreControls.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this._coreControls.Location = new Point(12, 25);
      this._coreControls.Name = "CultureAndUi";
      this._coreControls.Size = new Size(455, 223);
      this._coreControls.TabIndex = 4;
      this._coreControls.UseCompatibleStateImageBehavior = false;
      //
      // _yesButton
      //
      this._yesButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this._yesButton.DialogResult = DialogResult.Yes;
      this._yesButton.Location = new Point(230, 254);
      this._yesButton.Name = "_yesButton";
      this._yesButton.Size = new Size(75, 23);
      this._yesButton.TabIndex = 0;
      this._yesButton.Text = "&Yes";
      this._yesButton.UseVisualStyleBackColor = true;
      this._yesButton.Click += this.OnButtonClick;
      //
      // _noButton
      //
      this._noButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this._noButton.DialogResult = DialogResult.No;
      this._noButton.Location = new Point(311, 254);
      this._noButton.Name = "_noButton";
      this._noButton.Size = new Size(75, 23);
      this._noButton.TabIndex = 1;
      this._noButton.Text = "&No";
      this._noButton.UseVisualStyleBackColor = true;
      this._noButton.Click += this.OnButtonClick;
      //
      // _cancelButton
      //
      this._cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this._cancelButton.DialogResult = DialogResult.Cancel;
      this._cancelButton.Location = new Point(392, 254);
      this._cancelButton.Name = "_cancelButton";
      this._cancelButton.Size = new Size(75, 23);
      this._cancelButton.TabIndex = 2;
      this._cancelButton.Text = "&Cancel";
      this._cancelButton.UseVisualStyleBackColor = true;
      this._cancelButton.Click += this.OnButtonClick;
      //
      // SaveDocumentsDialog
      //
      this.AcceptButton = this._yesButton;
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this._cancelButton;
      this.ClientSize = new Size(479, 289);
      this.Controls.Add(this._cancelButton);
      this.Controls.Add(this._noButton);
      this.Controls.Add(this._yesButton);
      this.Controls.Add(this._coreControls);
      this.Controls.Add(this._label);
      this.Name = "AboutForm";
      this.Text = "Save documents before exit";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
