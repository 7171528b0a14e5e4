using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cyotek.CopyTools.Editors.Schedule
{
  /// <summary>
  /// Base of the editors for one kind of schedule (missing from the part): ScheduleEditor loads and applies
  /// the profile's schedule through it.
  /// </summary>
  [ToolboxItem(false)]
  public class ScheduleEditorBase : UserControl
  {
    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Profile Profile { get; set; }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IEnumerable<Profile> Profiles { get; set; }

    #endregion

    #region Methods

    public void ApplySchedule(ProfileScheduleInfo options)
    {
      this.OnApply(options);
    }

    public void LoadSchedule(ProfileScheduleInfo options)
    {
      this.OnLoad(options);
    }

    protected virtual void OnApply(ProfileScheduleInfo options)
    {
    }

    protected virtual void OnLoad(ProfileScheduleInfo options)
    {
    }

    #endregion
  }
}
