/*
 * Defines a text command that writes its value into the project's SaveFolder each time the value
 * changes.
 */
using System;
using Cyotek.ApplicationServices;

namespace Cyotek.Web.Crawler.Ui.Commands
{
  public class SettingsSaveFolderCommand : CrawlerTextCommand
  {
    #region Constructors

    public SettingsSaveFolderCommand()
      : base("SettingsSaveFolder")
    {
      this.Text = Strings.SettingsSaveFolderCommand_Text;
      this.ToolTipText = Strings.SettingsSaveFolderCommand_ToolTipText;
    }

    #endregion Constructors

    /// <summary>
    /// The base handler runs first. If no project is available, the new value stays only in the
    /// command and nothing is written.
    /// </summary>
    protected override void OnValueChanged(EventArgs e)
    {
      base.OnValueChanged(e);

      if (this.Settings != null)
      {
        this.Settings.SaveFolder = this.Value;
      }
    }
  }
}
