/*
 * HelpCommandBase stores a help file path and disables itself when constructed if that file is
 * missing and no URL fallback is allowed. HelpContentsCommand always allows that fallback and
 * binds F1. When executed, it shows the help file's table of contents if the file exists. It opens
 * HelpUrl only when no help file name is set at all.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Commands
{
  [Localizable(true)]
  public abstract class HelpCommandBase : CommandBase
  {
    #region Fields

    private string _helpFileName;

    #endregion

    #region  Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="HelpCommandBase"/> class.
    /// </summary>
    protected HelpCommandBase(string name, string helpFileName, bool urlEnabled)
      : base(name)
    {
      this.HelpFileName = helpFileName;

      // The file is checked only once, here, so a file that appears later does not change Enabled.
      if (!File.Exists(helpFileName))
      {
        if (!urlEnabled)
        {
          this.Enabled = false;
        }
      }
    }

    #endregion

    #region  Properties

    public string HelpFileName
    {
      get { return _helpFileName; }
      set { _helpFileName = value; }
    }

    #endregion
  }

  public sealed class HelpContentsCommand : HelpCommandBase
  {
    #region Fields

    private string _helpUrl;

    #endregion
    #region  Constructors

    public HelpContentsCommand(string helpFilename, string helpUrl)
      : base(Constants.CommandHelpContents, helpFilename, true)
    {
      this.HelpUrl = helpUrl;
      this.ShortcutKeys = Keys.F1;
      this.Accelerator = 'v';

      this.SmallImageName = @"smallimages/help.png";
    }

    #endregion

    #region  Properties

    public string HelpUrl
    {
      get { return _helpUrl; }
      set { _helpUrl = value; }
    }

    #endregion

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // A file name that is set but points to a missing file opens nothing. For example, with a
      // missing "app.chm" and a HelpUrl set, neither the file nor the URL is shown.
      if (!String.IsNullOrEmpty(this.HelpFileName))
      {
        if (File.Exists(this.HelpFileName))
        {
          Help.ShowHelp(this.Application.MainForm, this.HelpFileName, HelpNavigator.TableOfContents);
        }
      }
      else if (!String.IsNullOrEmpty(this.HelpUrl))
      {
        ProcessHelpers.OpenUrl(this.HelpUrl);
      }
    }
  }
}
