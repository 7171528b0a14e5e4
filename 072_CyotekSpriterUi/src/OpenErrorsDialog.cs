/*
 * Shows a modal list of items that failed to load, one row per dictionary entry with the key in
 * the first column and the exception message in the second. When asked, it reveals a warning
 * banner under the title and pushes the list down to make room. If the settings allow sounds, it
 * plays a failure sound once the dialog is shown.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Media.Audio.Common;

namespace Cyotek.Spriter.Ui
{
  public class OpenErrorsDialog : Cyotek.Windows.Forms.Dialog
  {
    #region Constructors

    public OpenErrorsDialog()
    {
      this.InitializeComponent();
    }

    public OpenErrorsDialog(System.Collections.Generic.IDictionary<string, Exception> errors, bool showSaveWarning)
      : this()
    {
      // Rows follow the dictionary's enumeration order, and an empty dictionary gives an empty
      // list. Only the top-level Message is shown.
      foreach (System.Collections.Generic.KeyValuePair<string, Exception> kvp in errors)
      {
        ListViewItem item;

        item = new ListViewItem
        {
          Text = kvp.Key
        };

        item.SubItems.Add(kvp.Value.Message);

        this.filesListView.Items.Add(item);
      }

      if (showSaveWarning)
      {
        int heightDif;

        // With the designer values, the banner bottom is 25 + 34 = 59 and the title bottom is 9 +
        // 13 = 22, so heightDif is 37. The list then starts at 62 and its height drops from 278 to
        // 241, which keeps its bottom edge at 303.
        heightDif = this.saveWarningLabel.Height + this.saveWarningLabel.Top - this.titleLabel.Bounds.Bottom;
        this.saveWarningLabel.Visible = true;
        this.filesListView.Top += heightDif;
        this.filesListView.Height -= heightDif;
      }
    }

    #endregion

    #region Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    protected override void OnShown(EventArgs e)
    {
      // The base call runs first, so the sound plays after the dialog is shown.
      base.OnShown(e);

      if (ServiceManager.Current.Settings.PlaySounds)
      {
        AudioResourcePlayer.PlayFailed();
      }
    }

    /// <summary>
    /// The same button is also AcceptButton and CancelButton, so Enter and Escape close the dialog
    /// too.
    /// </summary>
    private void CancelClick(object sender, EventArgs e)
    {
      this.Close();
    }

    private void InitializeComponent()
    {
      this.titleLabel = new System.Windows.Forms.Label();
      this.cancelButton = new System.Windows.Forms.Button();
      this.saveWarningLabel = new Cyotek.Windows.Forms.SimpleLabel();
      this.filesListView = new Cyotek.Windows.Forms.ListView();
      this.fileNameColumnHeader = new System.Windows.Forms.ColumnHeader();
      this.reasonColumnHeader = new System.Windows.Forms.ColumnHeader();
      this.SuspendLayout();
      //
      // cancelButton
      //
      this.cancelButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(519, 309);
      this.cancelButton.Name = "cancelButton";
      this.cancelButton.Size = new System.Drawing.Size(75, 23);
      this.cancelButton.TabIndex = 2;
      this.cancelButton.Text = global::q.ui(29714);
      this.cancelButton.UseVisualStyleBackColor = true;
      this.cancelButton.Click += new System.EventHandler(this.CancelClick);
      //
      // saveWarningLabel
      //
      this.saveWarningLabel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) 
                  | AnchorStyles.Right)));
      this.saveWarningLabel.BackColor = System.Drawing.SystemColors.Info;
      this.saveWarningLabel.BorderStyle = BorderStyle.FixedSingle;
      this.saveWarningLabel.FitToWidth = true;
      this.saveWarningLabel.ForeColor = System.Drawing.SystemColors.InfoText;
      this.saveWarningLabel.Icon = Cyotek.Windows.Forms.StockIcon.Warning;
      this.saveWarningLabel.Location = new System.Drawing.Point(12, 25);
      this.saveWarningLabel.Name = "saveWarningLabel";
      this.saveWarningLabel.Padding = new System.Windows.Forms.Padding(3);
      this.saveWarningLabel.Size = new System.Drawing.Size(582, 34);
      this.saveWarningLabel.TabIndex = 3;
      this.saveWarningLabel.Text = global::q.ui(30009);
      this.saveWarningLabel.Visible = false;
      this.saveWarningLabel.WordWrap = true;
      //
      // titleLabel
      //
      this.titleLabel.AutoSize = true;
      this.titleLabel.Location = new System.Drawing.Point(9, 9);
      this.titleLabel.Name = "titleLabel";
      this.titleLabel.Size = new System.Drawing.Size(37, 13);
      this.titleLabel.TabIndex = 0;
      this.titleLabel.Text = global::q.ui(29825);
      //
      // filesListView
      //
      this.filesListView.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom) 
                  | AnchorStyles.Left) 
                  | AnchorStyles.Right));
      this.filesListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.fileNameColumnHeader,
            this.reasonColumnHeader});
      this.filesListView.HideSelection = false;
      this.filesListView.Location = new System.Drawing.Point(12, 25);
      this.filesListView.Name = "filesListView";
      this.filesListView.Size = new System.Drawing.Size(582, 278);
      this.filesListView.TabIndex = 1;
      this.filesListView.UseCompatibleStateImageBehavior = false;
      this.filesListView.View = System.Windows.Forms.View.Details;
      //
      // fileNameColumnHeader
      //
      this.fileNameColumnHeader.Text = global::q.ui(30160);
      this.fileNameColumnHeader.Width = 120;
      //
      // reasonColumnHeader
      //
      this.reasonColumnHeader.Text = global::q.ui(30169);
      this.reasonColumnHeader.Width = 240;
      //
      // OpenErrorsDialog
      //
      this.AcceptButton = this.cancelButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(606, 344);
      this.Controls.Add(this.saveWarningLabel);
      this.Controls.Add(this.cancelButton);
      this.Controls.Add(this.filesListView);
      this.Controls.Add(this.titleLabel);
      this.Name = "OpenErrorsDialog";
      this.Text = global::q.ui(30181);
      this.ResumeLayout(false);
      this.PerformLayout();
    }
    #endregion

    #region Fields

    private System.Windows.Forms.Button cancelButton;
    private System.Windows.Forms.ColumnHeader fileNameColumnHeader;
    private Cyotek.Windows.Forms.ListView filesListView;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Label titleLabel;
    private System.Windows.Forms.ColumnHeader reasonColumnHeader;
    private Cyotek.Windows.Forms.SimpleLabel saveWarningLabel;

    #endregion
  }
}
