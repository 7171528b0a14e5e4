/*
 * Lets the user edit a profile's name and description in two text boxes. OnLoad copies both values
 * into the boxes, OnApply writes the box text back to the profile, and ValidateEditor rejects an
 * empty name with a message.
 */
namespace Cyotek.CopyTools.Editors.ProfileEditors
{
  using System;
  using System.Windows.Forms;
  using Cyotek.Windows.Forms;

public class GeneralProfileEditor : ProfileEditor
{
#region Fields

private System.ComponentModel.IContainer components;

private System.Windows.Forms.TextBox textBoxDescription;

private System.Windows.Forms.TextBox textBoxName;

#endregion

#region Constructors

public GeneralProfileEditor()
{
  this.InitializeComponent();
}

#endregion

#region Properties

protected override string DisplayName => "$Profile$";

protected override string HelpTopic => "PROFILES_NAME_DESCRIPTION";

#endregion

#region Methods

protected override void OnApply(Profile profile)
{
  profile.Name = this.textBoxName.Text;
  profile.Description = this.textBoxDescription.Text;
}

protected override void OnLoad(Profile profile)
{
  this.textBoxName.Text = profile.Name;
  this.textBoxDescription.Text = profile.Description;
}

protected override bool ValidateEditor(Profile profile)
{
  bool result;

  result = false;

  // Only null or empty text fails, so a name made of spaces passes; the description may be empty.
  if (String.IsNullOrEmpty(this.textBoxName.Text))
  {
    MessageWindow.Show("You must specify a profile name.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
  }
  else
  {
    result = true;
  }

  return result;
}

protected override void Dispose(bool disposing)
{
  // InitializeComponent never assigns components, so this check keeps Dispose from touching a null
  // container.
  if (disposing && this.components != null)
  {
    this.components.Dispose();
  }

  base.Dispose(disposing);
}

private void InitializeComponent()
{
  System.Windows.Forms.Label descriptionLabel;
  System.Windows.Forms.Label labelNameLabel;

  this.textBoxDescription = new System.Windows.Forms.TextBox();
  this.textBoxName = new System.Windows.Forms.TextBox();
  descriptionLabel = new System.Windows.Forms.Label();
  labelNameLabel = new System.Windows.Forms.Label();
  this.SuspendLayout();
  // 
  // descriptionLabel
  // 
  descriptionLabel.AutoSize = true;
  descriptionLabel.Location = new System.Drawing.Point(-3, 51);
  descriptionLabel.Margin = new System.Windows.Forms.Padding(3, 12, 3, 0);
  descriptionLabel.Name = "descriptionLabel";
  descriptionLabel.Size = new System.Drawing.Size(63, 13);
  descriptionLabel.TabIndex = 2;
  descriptionLabel.Text = "&Description:";
  // 
  // labelNameLabel
  // 
  labelNameLabel.AutoSize = true;
  labelNameLabel.Location = new System.Drawing.Point(-3, 0);
  labelNameLabel.Name = "labelNameLabel";
  labelNameLabel.Size = new System.Drawing.Size(38, 13);
  labelNameLabel.TabIndex = 0;
  labelNameLabel.Text = "&Name:";
  // 
  // textBoxDescription
  // 
  this.textBoxDescription.AcceptsReturn = true;
  this.textBoxDescription.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
  this.textBoxDescription.Location = new System.Drawing.Point(0, 67);
  this.textBoxDescription.Multiline = true;
  this.textBoxDescription.Name = "textBoxDescription";
  this.textBoxDescription.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
  this.textBoxDescription.Size = new System.Drawing.Size(303, 137);
  this.textBoxDescription.TabIndex = 3;
  // 
  // textBoxName
  // 
  this.textBoxName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
  this.textBoxName.Location = new System.Drawing.Point(0, 16);
  this.textBoxName.Name = "textBoxName";
  this.textBoxName.Size = new System.Drawing.Size(303, 20);
  this.textBoxName.TabIndex = 1;
  // 
  // GeneralProfileEditor
  // 
  this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
  this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
  this.Controls.Add(this.textBoxDescription);
  this.Controls.Add(this.textBoxName);
  this.Controls.Add(descriptionLabel);
  this.Controls.Add(labelNameLabel);
  this.Name = "GeneralProfileEditor";
  this.Size = new System.Drawing.Size(303, 204);
  this.ResumeLayout(false);
  this.PerformLayout();
}

#endregion
}
}
