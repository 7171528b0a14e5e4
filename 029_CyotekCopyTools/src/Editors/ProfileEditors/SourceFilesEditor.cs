/*
 * Edits which source files a profile copies: either all files, or specific inclusion and exclusion
 * filters plus two age limits. OnActivate hands the profile's Source to the filter editor. OnLoad
 * picks a radio button from the profile's settings and fills the child editors, and OnApply writes
 * them back. Both radio buttons share one handler, which shows the options tab list only when
 * specific filters are chosen.
 */
namespace Cyotek.CopyTools.Editors.ProfileEditors
{
  using System;

public class SourceFilesEditor : ProfileEditor
{
#region Fields

private System.ComponentModel.IContainer components;

private System.Windows.Forms.RadioButton radioButtonFilterAllFiles;
private System.Windows.Forms.RadioButton radioButtonFilterSpecificFilter;
private Cyotek.Windows.Forms.TabList tabListOptions;
private Cyotek.Windows.Forms.TabListPage tabListPageSpecificFilters;
private FiltersEditor synchronousProfileEditor;
private Cyotek.Windows.Forms.TabListPage tabListPageDateFilters;
private SlidingDateEditor slidingDateEditorFileCreated;
private SlidingDateEditor slidingDateEditorFileModified;

#endregion

#region Constructors

public SourceFilesEditor()
{
  this.InitializeComponent();
}

#endregion

#region Properties

protected override string DisplayName => "Source Files";

protected override string HelpTopic => "PROFILES_SOURCE_FILES";

#endregion

#region Methods

protected override void OnActivate(Profile profile)
{
  // This runs on every activation rather than in OnLoad, so the filter editor uses the profile's
  // Source as it is at that moment.
  this.synchronousProfileEditor.EndPoint = profile.Source;

  base.OnActivate(profile);
}

protected override void OnApply(Profile profile)
{
  // All-files mode clears the filter lists and global flags, but the two age limits below are
  // still taken from the date editors.
  if (this.radioButtonFilterAllFiles.Checked)
  {
    profile.InclusionFilters.Clear();
    profile.ExclusionFilters.Clear();
    profile.UseGlobalInclusionFilters = false;
    profile.UseGlobalExclusionFilters = false;
  }
  else
  {
    profile.InclusionFilters = this.synchronousProfileEditor.InclusionFilters;
    profile.ExclusionFilters = this.synchronousProfileEditor.ExclusionFilters;
    profile.UseGlobalInclusionFilters = this.synchronousProfileEditor.IncludeGlobalInclusionFilters;
    profile.UseGlobalExclusionFilters = this.synchronousProfileEditor.IncludeGlobalExlusionFilters;
  }

  profile.MinimumAge = this.slidingDateEditorFileModified.Value;
  profile.MaximumAge = this.slidingDateEditorFileCreated.Value;

  base.OnApply(profile);
}

protected override void OnLoad(Profile profile)
{
  // Setting Checked raises the shared handler, which shows or hides tabListOptions to match.
  if (IsUsingSpecificFilters(profile))
  {
    this.radioButtonFilterSpecificFilter.Checked = true;
  }
  else
  {
    this.radioButtonFilterAllFiles.Checked = true;
  }

  // The filter editors are filled in both modes, so switching to specific filters shows the stored
  // values.
  this.synchronousProfileEditor.InclusionFilters = profile.InclusionFilters;
  this.synchronousProfileEditor.ExclusionFilters = profile.ExclusionFilters;
  this.synchronousProfileEditor.IncludeGlobalExlusionFilters = profile.UseGlobalExclusionFilters;
  this.synchronousProfileEditor.IncludeGlobalInclusionFilters = profile.UseGlobalInclusionFilters;
  this.slidingDateEditorFileModified.Value = profile.MinimumAge;
  this.slidingDateEditorFileCreated.Value = profile.MaximumAge;

  base.OnLoad(profile);
}

/// <summary>
/// Returns true when any of six settings is non-empty. For example, a profile with no filters but a
/// MinimumAge opens in specific mode.
/// </summary>
private static bool IsUsingSpecificFilters(Profile profile)
{
  return profile.InclusionFilters.Count != 0
         || profile.ExclusionFilters.Count != 0
         || profile.UseGlobalExclusionFilters
         || profile.UseGlobalInclusionFilters
         || !profile.MinimumAge.IsEmpty
         || !profile.MaximumAge.IsEmpty;
}

protected override bool ValidateEditor(Profile profile) => true;

/// <summary>
/// Only the all-files button is read, so the result is the same whichever button raised the event.
/// </summary>
private void OptionRadioButton_CheckChanged(object sender, EventArgs e) => this.tabListOptions.Visible = !this.radioButtonFilterAllFiles.Checked;

protected override void Dispose(bool disposing)
{
  if (disposing && this.components != null)
  {
    this.components.Dispose();
  }

  base.Dispose(disposing);
}

private void InitializeComponent()
{
  this.radioButtonFilterAllFiles = new System.Windows.Forms.RadioButton();
  this.radioButtonFilterSpecificFilter = new System.Windows.Forms.RadioButton();
  this.tabListOptions = new Cyotek.Windows.Forms.TabList();
  this.tabListPageSpecificFilters = new Cyotek.Windows.Forms.TabListPage();
  this.synchronousProfileEditor = new Cyotek.CopyTools.Editors.FiltersEditor();
  this.tabListPageDateFilters = new Cyotek.Windows.Forms.TabListPage();
  this.slidingDateEditorFileCreated = new Cyotek.CopyTools.Editors.SlidingDateEditor();
  this.slidingDateEditorFileModified = new Cyotek.CopyTools.Editors.SlidingDateEditor();
  this.tabListOptions.SuspendLayout();
  this.tabListPageSpecificFilters.SuspendLayout();
  this.tabListPageDateFilters.SuspendLayout();
  this.SuspendLayout();
  // 
  // radioButtonFilterAllFiles
  // 
  this.radioButtonFilterAllFiles.AutoSize = true;
  this.radioButtonFilterAllFiles.Location = new System.Drawing.Point(0, 0);
  this.radioButtonFilterAllFiles.Name = "radioButtonFilterAllFiles";
  this.radioButtonFilterAllFiles.Size = new System.Drawing.Size(138, 17);
  this.radioButtonFilterAllFiles.TabIndex = 0;
  this.radioButtonFilterAllFiles.TabStop = true;
  this.radioButtonFilterAllFiles.Text = "Copy all files regardless of name or attributes";
  this.radioButtonFilterAllFiles.UseVisualStyleBackColor = true;
  this.radioButtonFilterAllFiles.CheckedChanged += new System.EventHandler(this.OptionRadioButton_CheckChanged);
  // 
  // radioButtonFilterSpecificFilter
  // 
  this.radioButtonFilterSpecificFilter.AutoSize = true;
  this.radioButtonFilterSpecificFilter.Location = new System.Drawing.Point(144, 0);
  this.radioButtonFilterSpecificFilter.Name = "radioButtonFilterSpecificFilter";
  this.radioButtonFilterSpecificFilter.Size = new System.Drawing.Size(168, 17);
  this.radioButtonFilterSpecificFilter.TabIndex = 1;
  this.radioButtonFilterSpecificFilter.TabStop = true;
  this.radioButtonFilterSpecificFilter.Text = "Apply filters to files and directories that match a more specific filter";
  this.radioButtonFilterSpecificFilter.UseVisualStyleBackColor = true;
  this.radioButtonFilterSpecificFilter.CheckedChanged += new System.EventHandler(this.OptionRadioButton_CheckChanged);
  // 
  // tabListOptions
  // 
  this.tabListOptions.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
  this.tabListOptions.Controls.Add(this.tabListPageSpecificFilters);
  this.tabListOptions.Controls.Add(this.tabListPageDateFilters);
  this.tabListOptions.Location = new System.Drawing.Point(0, 23);
  this.tabListOptions.Name = "tabListOptions";
  this.tabListOptions.Size = new System.Drawing.Size(641, 399);
  this.tabListOptions.TabIndex = 2;
  // 
  // tabListPageSpecificFilters
  // 
  this.tabListPageSpecificFilters.Controls.Add(this.synchronousProfileEditor);
  this.tabListPageSpecificFilters.Name = "tabListPageSpecificFilters";
  this.tabListPageSpecificFilters.Size = new System.Drawing.Size(483, 391);
  this.tabListPageSpecificFilters.Text = "Include or exclude these specific filters";
  // 
  // synchronousProfileEditor
  // 
  this.synchronousProfileEditor.Dock = System.Windows.Forms.DockStyle.Fill;
  this.synchronousProfileEditor.Location = new System.Drawing.Point(0, 0);
  this.synchronousProfileEditor.Name = "synchronousProfileEditor";
  this.synchronousProfileEditor.Size = new System.Drawing.Size(483, 391);
  this.synchronousProfileEditor.TabIndex = 0;
  // 
  // tabListPageDateFilters
  // 
  this.tabListPageDateFilters.Controls.Add(this.slidingDateEditorFileCreated);
  this.tabListPageDateFilters.Controls.Add(this.slidingDateEditorFileModified);
  this.tabListPageDateFilters.Name = "tabListPageDateFilters";
  this.tabListPageDateFilters.Size = new System.Drawing.Size(483, 391);
  this.tabListPageDateFilters.Text = "With these modified date filters";
  // 
  // slidingDateEditorFileCreated
  // 
  this.slidingDateEditorFileCreated.Dock = System.Windows.Forms.DockStyle.Top;
  this.slidingDateEditorFileCreated.Location = new System.Drawing.Point(0, 78);
  this.slidingDateEditorFileCreated.Margin = new System.Windows.Forms.Padding(9, 3, 3, 3);
  this.slidingDateEditorFileCreated.Name = "slidingDateEditorFileCreated";
  this.slidingDateEditorFileCreated.ShowCheckBox = true;
  this.slidingDateEditorFileCreated.Size = new System.Drawing.Size(483, 78);
  this.slidingDateEditorFileCreated.TabIndex = 1;
  this.slidingDateEditorFileCreated.TabStop = false;
  this.slidingDateEditorFileCreated.Text = "File Modified";
  // 
  // slidingDateEditorFileModified
  // 
  this.slidingDateEditorFileModified.Dock = System.Windows.Forms.DockStyle.Top;
  this.slidingDateEditorFileModified.Location = new System.Drawing.Point(0, 0);
  this.slidingDateEditorFileModified.Name = "slidingDateEditorFileModified";
  this.slidingDateEditorFileModified.ShowCheckBox = true;
  this.slidingDateEditorFileModified.Size = new System.Drawing.Size(483, 78);
  this.slidingDateEditorFileModified.TabIndex = 0;
  this.slidingDateEditorFileModified.TabStop = false;
  this.slidingDateEditorFileModified.Text = "File Created";
  // 
  // SourceFilesEditor
  // 
  this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
  this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
  this.Controls.Add(this.radioButtonFilterAllFiles);
  this.Controls.Add(this.tabListOptions);
  this.Controls.Add(this.radioButtonFilterSpecificFilter);
  this.Name = "SourceFilesEditor";
  this.Size = new System.Drawing.Size(641, 422);
  this.tabListOptions.ResumeLayout(false);
  this.tabListPageSpecificFilters.ResumeLayout(false);
  this.tabListPageDateFilters.ResumeLayout(false);
  this.ResumeLayout(false);
  this.PerformLayout();
}

#endregion
}
}
