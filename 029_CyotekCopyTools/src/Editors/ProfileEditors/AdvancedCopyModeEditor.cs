/*
 * Edits the advanced copy options of a profile: how the source path is appended, the error and
 * retry actions, copy flags, volume label, excluded process names and the programs run before and
 * after the copy. OnLoad fills three enum combo boxes and two checkboxes from the profile and
 * keeps the other values in private fields. The link opens AdvancedSettingsEditorDialog to change
 * those fields, and OnApply writes everything back. _flags is shared by the checkbox handlers, the
 * dialog and UpdateSummaryText, which redraws the summary label after a load or an accepted
 * dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Editors.ProfileEditors
{
  public class AdvancedCopyModeEditor : ProfileEditor
  {
    #region Fields

    /// <summary>
    /// _command holds the after-run program and _beforeRun the before-run one; like _flags, _label
    /// and _exclude they are working values that reach the profile only in OnApply.
    /// </summary>
    private ProgramInfo _command;
    private ProgramInfo _beforeRun;
    private CopyFlags _flags;
    private string _label;
    private string _exclude;
    private IContainer _imageListContainer;
    private ImageList _imageList;
    private Label _errorActionLabel;
    private EnumEditorComboBox _comboAppendSource;
    private Line _settings;
    private CheckBox _autoClose;
    private CheckBox _addTimestamp;
    private Cyotek.Windows.Forms.LinkLabel _showAdvanced;
    private Line _advancedSettings;
    private WrapLabel _advancedSummaryLabel;
    private Label _sourcePathLabel;
    private EnumEditorComboBox _comboError;
    private Label _retryActionLabel;
    private EnumEditorComboBox _comboRetryAction;
    private Line _advancedSettings2;

    #endregion

    #region Constructors

    public AdvancedCopyModeEditor()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Properties

    protected override string DisplayName
    {
      get { return Resources.ADVANCED_COPY_MODE_EDITOR_DISPLAY_NAME; }
    }

    protected override string HelpTopic
    {
      get { return Resources.ADVANCED_COPY_MODE_EDITOR_HELP_TOPIC; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Checkbox state is not read here because the CheckedChanged handlers have already mirrored it
    /// into _flags.
    /// </summary>
    protected override void OnApply(Profile profile)
    {
      profile.AppendSourcePath = _comboAppendSource.GetValue(AppendSourcePathMode.Always);
      profile.VolumeLabel = _label;
      profile.RetryAction = _comboRetryAction.GetValue(RetryAction.Retry);
      profile.RunBefore = _beforeRun;
      profile.RunAfter = _command;
      profile.ExcludedProcessNames = _exclude;
      profile.ErrorAction = _comboError.GetValue(ErrorAction.Continue);
      profile.CopyFlags = _flags;
    }

    protected override void OnLoad(Profile profile)
    {
      _comboError.SetValue(profile.ErrorAction);
      _comboRetryAction.SetValue(profile.RetryAction);
      _label = profile.VolumeLabel;
      _exclude = profile.ExcludedProcessNames;
      _autoClose.Checked = profile.CopyFlags.IsFlagSet(CopyFlags.AutoCloseCopyDialog);
      // RunBefore and RunAfter are taken through Clone(), so the dialog is handed those results,
      // and the profile's own instances are replaced only when OnApply assigns them.
      _beforeRun = profile.RunBefore.Clone();
      _addTimestamp.Checked = profile.CopyFlags.IsFlagSet(CopyFlags.AddTimestamp);

      // With no destination, the auto-close box keeps its current Enabled state; otherwise it is
      // enabled only when the destination's definition has the Exits option.
      if (profile.Destination != null)
      {
        _autoClose.Enabled = profile.Destination.Definition.Options.HasFlag(EndPointDefinitionOptions.Exits);
      }

      _comboAppendSource.SetValue(profile.AppendSourcePath);
      _command = profile.RunAfter.Clone();
      // _flags is assigned after both Checked assignments: setting Checked raises the
      // CheckedChanged handlers, which edit whatever _flags held before, and this line replaces
      // those edits with the profile's value.
      _flags = profile.CopyFlags;

      this.UpdateSummaryText();
    }

    private void ShowAdvancedSettingsClickHandler(object sender, EventArgs e)
    {
      using (AdvancedSettingsEditorDialog dialog = new AdvancedSettingsEditorDialog())
      {
        dialog.CopyFlags = _flags;
        dialog.ExcludedProcessNames = _exclude;
        dialog.VolumeLabel = _label;
        dialog.BeforeRun = _beforeRun;
        dialog.AfterRun = _command;

        // The dialog values are copied back only when Run returns true; otherwise every working
        // field stays as it was.
        if (dialog.Run())
        {
          // _flags is updated before the checkboxes, so their CheckedChanged handlers find the bit
          // already matching and leave it alone.
          _flags = dialog.CopyFlags;
          _exclude = dialog.ExcludedProcessNames;
          _autoClose.Checked = _flags.IsFlagSet(CopyFlags.AutoCloseCopyDialog);
          _addTimestamp.Checked = _flags.IsFlagSet(CopyFlags.AddTimestamp);
          _beforeRun = dialog.BeforeRun;
          _command = dialog.AfterRun;
          _label = dialog.VolumeLabel;

          this.UpdateSummaryText();
        }
      }
    }

    /// <summary>
    /// Keeps the AddTimestamp bit of _flags in step with the checkbox; the bit is set or cleared
    /// only when it differs, so a Checked value that was itself set from _flags changes nothing.
    /// </summary>
    private void AddTimestampCheckedChangedHandler(object sender, EventArgs e)
    {
      if (_addTimestamp.Checked && _flags.IsFlagSet(CopyFlags.AddTimestamp) == false)
      {
        _flags |= CopyFlags.AddTimestamp;
      }
      else if (!_addTimestamp.Checked && _flags.IsFlagSet(CopyFlags.AddTimestamp))
      {
        _flags &= ~CopyFlags.AddTimestamp;
      }
    }

    /// <summary>
    /// Supplies the display text for each enum value as the combo adds it; a value with no case
    /// here keeps whatever label the event args already carry.
    /// </summary>
    private void AddingAppendSourcePathModeLabelHandler(object sender, EnumEditorLabelEventArgs e)
    {
      switch ((AppendSourcePathMode)e.Value)
      {
        case AppendSourcePathMode.Always:
          e.Label = Resources.ADVANCED_COPY_MODE_APPEND_SOURCE_ALWAYS;
          break;

        case AppendSourcePathMode.IfRequired:
          e.Label = Resources.ADVANCED_COPY_MODE_APPEND_SOURCE_IF_REQUIRED;
          break;

        case AppendSourcePathMode.Never:
          e.Label = Resources.ADVANCED_COPY_MODE_APPEND_SOURCE_NEVER;
          break;
      }
    }

    private void AddingErrorActionLabelHandler(object sender, EnumEditorLabelEventArgs e)
    {
      switch ((ErrorAction)e.Value)
      {
        case ErrorAction.Continue:
          e.Label = Resources.ADVANCED_COPY_MODE_ERROR_ACTION_CANCEL;
          break;

        case ErrorAction.Retry:
          e.Label = Resources.ADVANCED_COPY_MODE_ERROR_ACTION_RETRY;
          break;
      }
    }

    private void AddingRetryActionLabelHandler(object sender, EnumEditorLabelEventArgs e)
    {
      switch ((RetryAction)e.Value)
      {
        case RetryAction.AskAgain:
          e.Label = Resources.ADVANCED_COPY_MODE_RETRY_ACTION_ASK;
          break;

        case RetryAction.Cancel:
          e.Label = Resources.ADVANCED_COPY_MODE_RETRY_ACTION_CANCEL;
          break;

        case RetryAction.Retry:
          e.Label = Resources.ADVANCED_COPY_MODE_RETRY_ACTION_RETRY;
          break;
      }
    }

    /// <summary>
    /// The same sync as the timestamp handler, applied to the AutoCloseCopyDialog bit.
    /// </summary>
    private void AutoCloseCheckedChangedHandler(object sender, EventArgs e)
    {
      if (_autoClose.Checked && _flags.IsFlagSet(CopyFlags.AutoCloseCopyDialog) == false)
      {
        _flags |= CopyFlags.AutoCloseCopyDialog;
      }
      else if (!_autoClose.Checked && _flags.IsFlagSet(CopyFlags.AutoCloseCopyDialog))
      {
        _flags &= ~CopyFlags.AutoCloseCopyDialog;
      }
    }
    /// <summary>
    /// Builds the text under the advanced link with one line per non-empty setting, joined by
    /// newlines, and puts a leading note in front only if at least one line was written; with no
    /// flags, label, exclusions or programs the label text becomes empty.
    /// </summary>
    private void UpdateSummaryText()
    {
      StringBuilder output = StringBuilderCache.Acquire(16);

      if (_flags != CopyFlags.None)
      {
        // The flag names come from the enum's ToString text, split at capitals by
        // ParseByCapitalLetters and lower-cased to fit the sentence.
        output.AppendWithSeparator(string.Format(Resources.ADVANCED_COPY_MODE_SUMMARY_FORMAT_FLAGS, _flags.ToString().ParseByCapitalLetters().ToLowerInvariant()), Environment.NewLine);
      }

      if (!string.IsNullOrEmpty(_label))
      {
        output.AppendWithSeparator(string.Format(Resources.ADVANCED_COPY_MODE_SUMMARY_FORMAT_VOLUME, _label), Environment.NewLine);
      }

      if (!string.IsNullOrEmpty(_exclude))
      {
        output.AppendWithSeparator(string.Format(Resources.ADVANCED_COPY_MODE_SUMMARY_FORMAT_EXCLUDE, _exclude), Environment.NewLine);
      }

      if (_beforeRun != null && !string.IsNullOrEmpty(_beforeRun.Program))
      {
        output.AppendWithSeparator(string.Format(Resources.ADVANCED_COPY_MODE_SUMMARY_FORMAT_RUN_BEFORE, _beforeRun.Program), Environment.NewLine);
      }

      if (_command != null && !string.IsNullOrEmpty(_command.Program))
      {
        output.AppendWithSeparator(string.Format(Resources.ADVANCED_COPY_MODE_SUMMARY_FORMAT_RUN_AFTER, _command.Program), Environment.NewLine);
      }

      if (output.Length != 0)
      {
        output.Insert(0, Resources.ADVANCED_COPY_MODE_SUMMARY_NOTE);
      }

      // ToStringAndRelease pairs with the Acquire at the top; the builder must not be used after
      // this call.
      _advancedSummaryLabel.Text = StringBuilderCache.ToStringAndRelease(output);
    }


    /// <summary>
    /// The container owns _imageList, so disposing the container releases the image list as well.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && _imageListContainer != null)
      {
        _imageListContainer.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this._imageListContainer = new System.ComponentModel.Container();
      this._imageList = new System.Windows.Forms.ImageList(this._imageListContainer);
      this._errorActionLabel = new System.Windows.Forms.Label();
      this._comboAppendSource = new Cyotek.Windows.Forms.EnumEditorComboBox();
      this._settings = new Cyotek.Windows.Forms.Line();
      this._autoClose = new System.Windows.Forms.CheckBox();
      this._addTimestamp = new System.Windows.Forms.CheckBox();
      this._showAdvanced = new Cyotek.Windows.Forms.LinkLabel();
      this._advancedSettings = new Cyotek.Windows.Forms.Line();
      this._advancedSummaryLabel = new Cyotek.Windows.Forms.WrapLabel();
      this._sourcePathLabel = new System.Windows.Forms.Label();
      this._comboError = new Cyotek.Windows.Forms.EnumEditorComboBox();
      this._retryActionLabel = new System.Windows.Forms.Label();
      this._comboRetryAction = new Cyotek.Windows.Forms.EnumEditorComboBox();
      this._advancedSettings2 = new Cyotek.Windows.Forms.Line();
      this.SuspendLayout();
      // 
      // _imageList
      // 
      this._imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
      this._imageList.ImageSize = new System.Drawing.Size(96, 32);
      this._imageList.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // _errorActionLabel
      // 
      this._errorActionLabel.AutoSize = true;
      this._errorActionLabel.Location = new System.Drawing.Point(-3, 3);
      this._errorActionLabel.Name = "_errorActionLabel";
      this._errorActionLabel.Size = new System.Drawing.Size(136, 13);
      this._errorActionLabel.TabIndex = 0;
      this._errorActionLabel.Text = "Non-fatal error action:";
      // 
      // _comboAppendSource
      // 
      this._comboAppendSource.FormattingEnabled = true;
      this._comboAppendSource.ItemHeight = 17;
      this._comboAppendSource.Location = new System.Drawing.Point(139, 0);
      this._comboAppendSource.Name = "_comboAppendSource";
      this._comboAppendSource.Size = new System.Drawing.Size(220, 23);
      this._comboAppendSource.TabIndex = 1;
      this._comboAppendSource.AddingItem += new System.EventHandler<Cyotek.Windows.Forms.EnumEditorLabelEventArgs>(this.AddingAppendSourcePathModeLabelHandler);
      // 
      // _line1
      // 
      this._settings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._settings.Location = new System.Drawing.Point(0, 29);
      this._settings.Name = "_line1";
      this._settings.Size = new System.Drawing.Size(638, 2);
      this._settings.Text = "_line1";
      // 
      // _autoClose
      // 
      this._autoClose.AutoSize = true;
      this._autoClose.Location = new System.Drawing.Point(0, 103);
      this._autoClose.Name = "_autoClose";
      this._autoClose.Size = new System.Drawing.Size(173, 17);
      this._autoClose.TabIndex = 6;
      this._autoClose.Text = "Close the copy dialog automatically";
      this._autoClose.UseVisualStyleBackColor = true;
      this._autoClose.CheckedChanged += new System.EventHandler(this.AutoCloseCheckedChangedHandler);
      // 
      // _addTimestamp
      // 
      this._addTimestamp.AutoSize = true;
      this._addTimestamp.Location = new System.Drawing.Point(0, 126);
      this._addTimestamp.Name = "_addTimestamp";
      this._addTimestamp.Size = new System.Drawing.Size(175, 17);
      this._addTimestamp.TabIndex = 7;
      this._addTimestamp.Text = "Add a timestamp to file names";
      this._addTimestamp.UseVisualStyleBackColor = true;
      this._addTimestamp.CheckedChanged += new System.EventHandler(this.AddTimestampCheckedChangedHandler);
      // 
      // _showAdvanced
      // 
      this._showAdvanced.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this._showAdvanced.HoverColor = System.Drawing.Color.Empty;
      this._showAdvanced.Location = new System.Drawing.Point(0, 227);
      this._showAdvanced.Name = "_showAdvanced";
      this._showAdvanced.RegularColor = System.Drawing.Color.Empty;
      this._showAdvanced.Size = new System.Drawing.Size(105, 14);
      this._showAdvanced.TabIndex = 9;
      this._showAdvanced.Text = "Show advanced settings...";
      this._showAdvanced.Click += new System.EventHandler(this.ShowAdvancedSettingsClickHandler);
      // 
      // line1
      // 
      this._advancedSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._advancedSettings.Location = new System.Drawing.Point(-3, 95);
      this._advancedSettings.Name = "line1";
      this._advancedSettings.Size = new System.Drawing.Size(638, 2);
      this._advancedSettings.Text = "line1";
      // 
      // _advancedSummaryLabel
      // 
      this._advancedSummaryLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._advancedSummaryLabel.Location = new System.Drawing.Point(-3, 158);
      this._advancedSummaryLabel.Margin = new System.Windows.Forms.Padding(3, 9, 3, 0);
      this._advancedSummaryLabel.Name = "_advancedSummaryLabel";
      this._advancedSummaryLabel.Size = new System.Drawing.Size(641, 13);
      this._advancedSummaryLabel.TabIndex = 8;
      // 
      // _sourcePathLabel
      // 
      this._sourcePathLabel.AutoSize = true;
      this._sourcePathLabel.Location = new System.Drawing.Point(-3, 40);
      this._sourcePathLabel.Name = "_sourcePathLabel";
      this._sourcePathLabel.Size = new System.Drawing.Size(95, 13);
      this._sourcePathLabel.TabIndex = 2;
      this._sourcePathLabel.Text = "Source path mode:";
      // 
      // _comboError
      // 
      this._comboError.FormattingEnabled = true;
      this._comboError.ItemHeight = 17;
      this._comboError.Location = new System.Drawing.Point(139, 37);
      this._comboError.Name = "_comboError";
      this._comboError.Size = new System.Drawing.Size(220, 23);
      this._comboError.TabIndex = 3;
      this._comboError.AddingItem += new System.EventHandler<Cyotek.Windows.Forms.EnumEditorLabelEventArgs>(this.AddingErrorActionLabelHandler);
      // 
      // _retryActionLabel
      // 
      this._retryActionLabel.AutoSize = true;
      this._retryActionLabel.Location = new System.Drawing.Point(-3, 69);
      this._retryActionLabel.Name = "_retryActionLabel";
      this._retryActionLabel.Size = new System.Drawing.Size(123, 13);
      this._retryActionLabel.TabIndex = 4;
      this._retryActionLabel.Text = "Retry on error action:";
      // 
      // _comboRetryAction
      // 
      this._comboRetryAction.FormattingEnabled = true;
      this._comboRetryAction.ItemHeight = 17;
      this._comboRetryAction.Location = new System.Drawing.Point(139, 66);
      this._comboRetryAction.Name = "_comboRetryAction";
      this._comboRetryAction.Size = new System.Drawing.Size(220, 23);
      this._comboRetryAction.TabIndex = 5;
      this._comboRetryAction.AddingItem += new System.EventHandler<Cyotek.Windows.Forms.EnumEditorLabelEventArgs>(this.AddingRetryActionLabelHandler);
      // 
      // line2
      // 
      this._advancedSettings2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this._advancedSettings2.Location = new System.Drawing.Point(0, 144);
      this._advancedSettings2.Name = "line2";
      this._advancedSettings2.Size = new System.Drawing.Size(638, 2);
      this._advancedSettings2.Text = "line2";
      // 
      // AdvancedCopyModeEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this._advancedSettings2);
      this.Controls.Add(this._comboRetryAction);
      this.Controls.Add(this._retryActionLabel);
      this.Controls.Add(this._comboError);
      this.Controls.Add(this._sourcePathLabel);
      this.Controls.Add(this._advancedSummaryLabel);
      this.Controls.Add(this._advancedSettings);
      this.Controls.Add(this._showAdvanced);
      this.Controls.Add(this._addTimestamp);
      this.Controls.Add(this._autoClose);
      this.Controls.Add(this._settings);
      this.Controls.Add(this._comboAppendSource);
      this.Controls.Add(this._errorActionLabel);
      this.Name = "AdvancedCopyModeEditor";
      this.Size = new System.Drawing.Size(638, 241);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion
  }
}
