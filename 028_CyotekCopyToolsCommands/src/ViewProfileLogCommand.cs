/*
 * Collects the log file names of the selected profiles from LogService and opens the first one in
 * the application's log viewer. No selection, or no profile yielding a name, only shows a message.
 * More than one distinct file shows a message and then still opens the first.
 */
using System.Collections.Generic;
using Cyotek.ApplicationServices;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Commands
{
  public class ViewProfileLogCommand : CopyToolsProfileCommand
  {
    #region Public Constructors

    public ViewProfileLogCommand() : base(e.ay(38750))
    {
      this.Text = e.ay(38766);
      this.ToolTipText = e.ay(38758);
      this.SmallImageName = e.ay(38783);
    }

    #endregion Public Constructors

    #region Public Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);
      ICopyToolsApplication app = this.Application;

      if (app.SelectedProfiles.Count == 0)
      {
        MessageWindow.Show(e.ay(38771));
      }
      else
      {
        ICopyToolsAppSettings settings = (ICopyToolsAppSettings) app.Settings;
        // Null or empty names are dropped and duplicates are kept once, so profiles sharing a log
        // count as a single file.
        List<string> files = new List<string>(4);

        foreach (Profile profile in app.SelectedProfiles)
        {
          string filename = LogService.Default.GetLogFileName(profile, settings);

          if (!string.IsNullOrEmpty(filename))
          {
            if (!files.Contains(filename))
            {
              files.Add(filename);
            }
          }
        }

        if (files.Count == 0)
        {
          MessageWindow.Show(e.ay(38684));
        }
        else
        {
          if (files.Count > 1)
          {
            MessageWindow.Show(e.ay(38850));
          }

          // files[0] is the first distinct name found, following the order of SelectedProfiles.
          app.ViewLog(files[0]);
        }
      }
    }

    #endregion Public Methods
  }
}
