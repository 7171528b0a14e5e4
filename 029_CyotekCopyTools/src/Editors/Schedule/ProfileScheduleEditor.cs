/*
 * Edits a ProfileScheduleInfo that chains this profile to run after another profile. OnLoad fills
 * the profile combo box from the editor's Profiles list and selects the entry whose Id matches
 * RunAfter. OnApply writes the selected profile's Id and the no-errors flag back. The combo box's
 * AddingItem event is cancelled when the item being added is the profile currently being edited.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cyotek.CopyTools.ApplicationServices;

namespace Cyotek.CopyTools.Editors.Schedule
{
  /// <summary>
  /// Provides UI for defines a <see cref="ProfileScheduleInfo"/> instance that specifies that a task should be scheduled after another task has run
  /// </summary>
  /// <seealso cref="ScheduleEditorBase"/>
  [ToolboxItem(false)]
  internal class ProfileScheduleEditor : ScheduleEditorBase
  {
    #region Instance Fields

    private System.ComponentModel.IContainer components;

    private System.Windows.Forms.Label afterLabel;

    private ProfileComboBox profileComboBox;

    private CheckBox noErrorsCheckBox;

    #endregion

    #region Constructors

    public ProfileScheduleEditor()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Protected Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    protected override void OnApply(ProfileScheduleInfo options)
    {
      Profile selectedProfile;
      Guid selectedId;

      selectedProfile = this.profileComboBox.SelectedItem;
      // When nothing is selected, Guid.Empty is stored, and OnLoad maps that back to no selection.
      selectedId = selectedProfile == null ? Guid.Empty : selectedProfile.Id;

      options.RunAfter = selectedId;
      options.RunOnlyIfNoErrors = this.noErrorsCheckBox.Checked;
    }

    protected override void OnLoad(ProfileScheduleInfo options)
    {
      this.profileComboBox.Items = this.Profiles;
      // A RunAfter of Guid.Empty, or an Id with no match in Profiles, leaves the combo box with
      // nothing selected.
      this.profileComboBox.SelectedItem = options.RunAfter == Guid.Empty ? null : this.Profiles.FirstOrDefault(p => p.Id == options.RunAfter);
      this.noErrorsCheckBox.Checked = options.RunOnlyIfNoErrors;
    }

    #endregion

    #region Private Methods

    private void InitializeComponent()
    {
      this.afterLabel = new System.Windows.Forms.Label();
      this.profileComboBox = new Cyotek.CopyTools.Editors.ProfileComboBox();
      this.noErrorsCheckBox = new System.Windows.Forms.CheckBox();
      this.SuspendLayout();

      // 
      // afterLabel
      // 
      this.afterLabel.AutoSize = true;
      this.afterLabel.Location = new System.Drawing.Point(3, 6);
      this.afterLabel.Name = "AfterLabel";
      this.afterLabel.Size = new System.Drawing.Size(82, 13);
      this.afterLabel.TabIndex = 0;
      this.afterLabel.Text = "Run this profile after the following profiles:";
      
      // 
      // profileComboBox
      // 
      this.profileComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top
                  | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
      this.profileComboBox.FormattingEnabled = true;
      this.profileComboBox.ItemHeight = 17;
      this.profileComboBox.Location = new System.Drawing.Point(91, 3);
      this.profileComboBox.Name = "AfterComboBox";
      this.profileComboBox.SelectedItem = null;
      this.profileComboBox.Size = new System.Drawing.Size(545, 23);
      this.profileComboBox.TabIndex = 1;
      this.profileComboBox.AddingItem += new System.EventHandler<ProfileCancelEventArgs>(this.OnAddingProfile);
      
      // 
      // noErrorsCheckBox
      // 
      this.noErrorsCheckBox.AutoSize = true;
      this.noErrorsCheckBox.Location = new System.Drawing.Point(91, 32);
      this.noErrorsCheckBox.Name = "CheckNoErrors";
      this.noErrorsCheckBox.Size = new System.Drawing.Size(257, 17);
      this.noErrorsCheckBox.TabIndex = 7;
      this.noErrorsCheckBox.Text = "Run this profile only if the previous profiles had no errors";
      this.noErrorsCheckBox.UseVisualStyleBackColor = true;
      
      // 
      // AfterProfile
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.noErrorsCheckBox);
      this.Controls.Add(this.profileComboBox);
      this.Controls.Add(this.afterLabel);
      this.Name = "AfterProfile";
      this.Size = new System.Drawing.Size(639, 150);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private void OnAddingProfile(object sender, ProfileCancelEventArgs e)
    {
      if (e.Profile.Id == this.Profile.Id)
      {
        // do not allow the editor to add itself as a prereq, would never run

        e.Cancel = true;
      }
    }

    #endregion
  }
}
