/*
 * Layout choices for the settings dialog; OptionsCommandBase defaults to Outline.
 */
namespace Cyotek.ApplicationServices.Windows.Forms
{
  public enum SettingsDialogType
  {
    #region  Fields 

    Tabbed,

    Outline

    #endregion
  }
}
