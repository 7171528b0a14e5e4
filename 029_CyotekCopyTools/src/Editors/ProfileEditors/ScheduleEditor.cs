/*
 * Profile editor page for the run schedule. OnLoad copies profile.Schedule into the controls, and
 * OnApply writes them back into that same schedule object. Changing the frequency enables the
 * interval only for the "every few" choices and shows the after-profile sub-editor only for
 * AfterProfile. The sub-editor gets the profile and the application's profile list before it
 * loads, and it is asked to apply only when AfterProfile is chosen.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.CopyTools.Editors.Schedule;

namespace Cyotek.CopyTools.Editors.ProfileEditors
{
  /// <summary>
  /// Wizard page choosing when a profile runs (missing from the part): frequency, interval, start-up and
  /// shut-down runs; the "after profile" choice is edited by ProfileScheduleEditor.
  /// </summary>
  public class ScheduleEditor : ProfileEditor
  {
    #region Fields

    /// <summary>
    /// Declared as the base type but holds a ProfileScheduleEditor. ScheduleEditor only calls its
    /// LoadSchedule and ApplySchedule methods and sets its Profile, Profiles and Visible
    /// properties.
    /// </summary>
    private readonly ScheduleEditorBase _afterProfileEditor;

    private readonly ComboBox _frequencyComboBox;

    private readonly NumericUpDown _intervalUpDown;

    private readonly CheckBox _manualCheckBox;

    private readonly CheckBox _shutdownCheckBox;

    private readonly CheckBox _startupCheckBox;

    #endregion

    #region Constructors

    public ScheduleEditor()
    {
      TableLayoutPanel layout;

      _frequencyComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
      // The items are boxed enum values, so SelectedItem can be cast straight back to
      // ScheduleFrequency and compared with them.
      _frequencyComboBox.Items.AddRange(new object[] { ScheduleFrequency.Manual, ScheduleFrequency.EveryFewMinutes, ScheduleFrequency.EveryFewHours, ScheduleFrequency.Daily, ScheduleFrequency.EveryFewDays, ScheduleFrequency.WhenFilesChange, ScheduleFrequency.AfterProfile, ScheduleFrequency.WhenOnline });
      _frequencyComboBox.SelectedIndexChanged += this.FrequencyChangedHandler;
      // The range is 1 to 9999. OnLoad clamps stored values into it, because setting Value outside
      // the range throws.
      _intervalUpDown = new NumericUpDown { Minimum = 1, Maximum = 9999, Width = 80 };
      _startupCheckBox = new CheckBox { Text = "Also run when the program &starts", AutoSize = true };
      _shutdownCheckBox = new CheckBox { Text = "Also run when the program &exits", AutoSize = true };
      _manualCheckBox = new CheckBox { Text = "&Only run manually", AutoSize = true };
      _afterProfileEditor = new ProfileScheduleEditor { Dock = DockStyle.Fill, Visible = false };
      layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 6 };
      layout.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
      layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
      layout.Controls.Add(new Label { Text = "&Run:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
      layout.Controls.Add(_frequencyComboBox, 1, 0);
      layout.Controls.Add(new Label { Text = "&Interval:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
      layout.Controls.Add(_intervalUpDown, 1, 1);
      layout.Controls.Add(_startupCheckBox, 1, 2);
      layout.Controls.Add(_shutdownCheckBox, 1, 3);
      layout.Controls.Add(_manualCheckBox, 1, 4);
      layout.Controls.Add(_afterProfileEditor, 0, 5);
      layout.SetColumnSpan(_afterProfileEditor, 2);

      this.Controls.Add(layout);
    }

    #endregion

    #region Properties

    protected override string DisplayName => "Schedule";

    protected override string HelpTopic => Constants.HelpTopics.ProfileEditorSchedule;

    #endregion

    #region Methods

    protected override void OnApply(Profile profile)
    {
      ProfileScheduleInfo schedule;

      schedule = profile.Schedule;
      // With no selection the frequency falls back to Manual.
      schedule.Frequency = (ScheduleFrequency)(_frequencyComboBox.SelectedItem ?? ScheduleFrequency.Manual);
      // Always between 1 and 9999 because of the control's range.
      schedule.Interval = (int)_intervalUpDown.Value;
      schedule.RunAtStartup = _startupCheckBox.Checked;
      schedule.RunAtShutDown = _shutdownCheckBox.Checked;
      schedule.ForceManual = _manualCheckBox.Checked;

      // For any other frequency the after-profile fields of the schedule are left as they were.
      if (schedule.Frequency == ScheduleFrequency.AfterProfile)
      {
        _afterProfileEditor.ApplySchedule(schedule);
      }
    }

    protected override void OnLoad(Profile profile)
    {
      ProfileScheduleInfo schedule;

      schedule = profile.Schedule;
      // When this changes the selection, FrequencyChangedHandler runs and sets the interval and
      // sub-editor state to match.
      _frequencyComboBox.SelectedItem = schedule.Frequency;
      // For example, a stored 0 becomes 1 and a stored 20000 becomes 9999.
      _intervalUpDown.Value = Math.Max(1, Math.Min(_intervalUpDown.Maximum, schedule.Interval));
      _startupCheckBox.Checked = schedule.RunAtStartup;
      _shutdownCheckBox.Checked = schedule.RunAtShutDown;
      _manualCheckBox.Checked = schedule.ForceManual;
      // Profile and Profiles are set before LoadSchedule, so the sub-editor already has them when
      // it loads.
      _afterProfileEditor.Profile = profile;
      // A null at any step of the chain gives an empty profile list instead of null.
      _afterProfileEditor.Profiles = (ServiceManager.Current?.Application as ICopyToolsApplication)?.ProfileSet?.Profiles ?? Enumerable.Empty<Profile>();
      _afterProfileEditor.LoadSchedule(schedule);
    }

    private void FrequencyChangedHandler(object sender, EventArgs e)
    {
      object frequency;

      frequency = _frequencyComboBox.SelectedItem;
      // Only the three "every few" frequencies enable the interval. Daily, the other choices and
      // no selection all disable it.
      _intervalUpDown.Enabled = frequency is ScheduleFrequency f && (f == ScheduleFrequency.EveryFewMinutes || f == ScheduleFrequency.EveryFewHours || f == ScheduleFrequency.EveryFewDays);
      // Equals also handles a null selection, which hides the sub-editor.
      _afterProfileEditor.Visible = Equals(frequency, ScheduleFrequency.AfterProfile);
    }

    #endregion
  }
}
