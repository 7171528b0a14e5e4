/*
 * Mirrors a boolean setting in the command's Selected state, both ways. A read from settings sets
 * Selected with IsUpdating raised, and any other Selected change is saved back.
 */
using System;

namespace Cyotek.ApplicationServices.Commands
{
  public abstract class BooleanAppSettingsCommand : AppSettingsCommand
  {
    protected BooleanAppSettingsCommand(string name, string settingName)
    : base(name, settingName)
    { }

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);
      this.OnSettingChanged();
    }

    protected override void OnSelectedChanged(EventArgs e)
    {
      // Skipping the save while IsUpdating is set keeps the value just read from being written
      // straight back.
      if (!this.IsUpdating)
      {
        ServiceManager.Current.Settings.SaveSetting(this.SettingName, this.Selected);
      }
      base.OnSelectedChanged(e);
    }


    protected override void OnSettingChanged()
    {
      try
      {
        this.IsUpdating = true;
        this.Selected = ServiceManager.Current.Settings.GetValue<bool>(this.SettingName);
      }
      finally
      {
        // The finally block clears the flag even if GetValue throws.
        this.IsUpdating = false;
      }
      base.OnSettingChanged();
    }
  }
}
