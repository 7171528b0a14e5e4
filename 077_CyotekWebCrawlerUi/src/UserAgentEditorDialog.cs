/*
 * Lets the user edit the stored user agent list as plain text, one entry per line. OnLoad reads
 * the first column of every store row into a FilterCollection and joins the entries with newlines
 * into the text box. The OK handler builds a new FilterCollection from the text box lines, empties
 * the store, resets it to a single string column, writes one row per entry and saves. Load and
 * save failures are shown in the application's exception dialog instead of being thrown.
 */
using System;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Collections;
using Cyotek.Data;
using Cyotek.Windows.Forms;
using TextBox = System.Windows.Forms.TextBox;

namespace Cyotek.Web.Crawler.Ui
{
  /// <summary>
  /// Provides a user-interface for editing the user agent entries.
  /// </summary>
  public class UserAgentEditorDialog : Dialog
  {
    private System.ComponentModel.IContainer components;

    private WrapLabel _descriptionLabel;

    private TextBox _listTextBox;

    private Button _okButton;

    private Button _cancelButton;

    public UserAgentEditorDialog()
    {
      this.InitializeComponent();
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      FilterCollection list;

      list = new FilterCollection();

      try
      {
        Store userAgentList;

        userAgentList = WebCrawlerUiHelpers.GetUserAgentStore();

        // SeekNext advances the store one row at a time, and column 0 of each row is read as a
        // string.
        while (userAgentList.SeekNext())
        {
          list.Add(userAgentList.GetString(0));
        }
      }
      catch (Exception ex)
      {
        ServiceManager.Current.Application.ShowExceptionDialog(ex, UiStrings.UserAgentEditor_LoadFailedTitle, UiStrings.UserAgentEditor_LoadFailedInstruction);
      }

      // This runs after the catch, so a load that fails partway still shows the entries read
      // before the error, or an empty box.
      _listTextBox.Text = list.ToString(Environment.NewLine);
    }

    private void _cancelButton_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private void _okButton_Click(object sender, EventArgs e)
    {
      try
      {
        FilterCollection list;
        Store userAgentsStore;

        // Each line of the text box becomes one candidate entry; how blank or repeated lines are
        // handled is left to FilterCollection.
        list = new FilterCollection(_listTextBox.Lines);

        userAgentsStore = WebCrawlerUiHelpers.GetUserAgentStore();

        // Clearing the store and replacing its schema before writing means the saved store holds
        // only the edited list, in a single user agent column.
        userAgentsStore.Clear();
        userAgentsStore.Schema = new StoreSchema(new[] { new StoreColumn(WebCrawlerUiHelpers.UserAgentStoreUserAgentColumn, typeof(string)) });

        foreach (string userAgent in list)
        {
          userAgentsStore.AddNew();
          userAgentsStore.SetString(WebCrawlerUiHelpers.UserAgentStoreUserAgentColumn, userAgent);
        }

        userAgentsStore.SaveStore();

        this.DialogResult = DialogResult.OK;

        this.Close();
      }
      catch (Exception ex)
      {
        // Resetting the result to None keeps the dialog open, so the user can correct the text and
        // press OK again.
        this.DialogResult = DialogResult.None;

        ServiceManager.Current.Application.ShowExceptionDialog(ex, UiStrings.UserAgentEditor_SaveFailedTitle, UiStrings.UserAgentEditor_SaveFailedInstruction);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null) components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this._descriptionLabel = new WrapLabel();
      this._listTextBox = new TextBox();
      this._okButton = new Button();
      this._cancelButton = new Button();
      this.SuspendLayout();
      //
      // _descriptionLabel
      //
      this._descriptionLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      this._descriptionLabel.Location = new System.Drawing.Point(12, 9);
      this._descriptionLabel.Name = "_descriptionLabel";
      this._descriptionLabel.Size = new System.Drawing.Size(524, 13);
      this._descriptionLabel.TabIndex = 0;
      this._descriptionLabel.Text = UiStrings.UserAgentEditor_Heading;
      //
      // _listTextBox
      //
      this._listTextBox.AcceptsReturn = true;
      this._listTextBox.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom)
                    | AnchorStyles.Left
                    | AnchorStyles.Right;
      this._listTextBox.Location = new System.Drawing.Point(12, 38);
      this._listTextBox.Multiline = true;
      this._listTextBox.Name = "_listTextBox";
      this._listTextBox.ScrollBars = ScrollBars.Both;
      this._listTextBox.Size = new System.Drawing.Size(524, 295);
      this._listTextBox.TabIndex = 1;
      this._listTextBox.WordWrap = false;
      //
      // _okButton
      //
      this._okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this._okButton.Location = new System.Drawing.Point(380, 339);
      this._okButton.Name = "_okButton";
      this._okButton.Size = new System.Drawing.Size(75, 23);
      this._okButton.TabIndex = 3;
      this._okButton.Text = CommonStrings.Ok;
      this._okButton.UseVisualStyleBackColor = true;
      this._okButton.Click += this._okButton_Click;
      //
      // _cancelButton
      //
      this._cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this._cancelButton.DialogResult = DialogResult.Cancel;
      this._cancelButton.Location = new System.Drawing.Point(461, 339);
      this._cancelButton.Name = "_cancelButton";
      this._cancelButton.Size = new System.Drawing.Size(75, 23);
      this._cancelButton.TabIndex = 4;
      this._cancelButton.Text = CommonStrings.Cancel;
      this._cancelButton.UseVisualStyleBackColor = true;
      this._cancelButton.Click += this._cancelButton_Click;
      //
      // UserAgentEditorDialog
      //
      this.AcceptButton = this._okButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this._cancelButton;
      this.ClientSize = new System.Drawing.Size(548, 374);
      this.Controls.Add(this._cancelButton);
      this.Controls.Add(this._okButton);
      this.Controls.Add(this._listTextBox);
      this.Controls.Add(this._descriptionLabel);
      this.Name = "UserAgentEditorDialog";
      this.Text = UiStrings.UserAgentEditor_Title;
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}
