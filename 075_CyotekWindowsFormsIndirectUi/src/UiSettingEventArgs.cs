/*
 * Event data carrying the UiSetting an event concerns; derived classes can set it later through
 * the protected constructor and setter.
 */
using System;

namespace Cyotek.Windows.Forms.IndirectUi
{
  public class UiSettingEventArgs : EventArgs
  {
    #region Constructors

    public UiSettingEventArgs(UiSetting setting)
    {
      this.Setting = setting;
    }

    protected UiSettingEventArgs()
    {
    }

    #endregion Constructors

    #region Properties

    public UiSetting Setting { get; protected set; }

    #endregion Properties
  }
}
