/*
 * Base for commands that open the settings dialog for one settings group. Execute first runs the
 * base logic and builds initialization arguments from the group name. It then lets the application
 * fill those arguments through NotifyOptionDialogInitializing and shows the dialog. Only an OK
 * result leads to NotifySettingsChanged. Subclasses can override ShowOptionsDialog to present the
 * gathered categories in another way.
 */
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoLoad]
  [Localizable(true)]
  public abstract class OptionsCommandBase : CommandBase
  {
    #region  Fields 

    private readonly string _settingsGroup;

    /// <summary>
    /// Stays null unless DialogTitle is set, and is passed to SettingsDialog.ShowDialog unchanged.
    /// </summary>
    private string _dialogTitle;

    private SettingsDialogType _dialogType;

    #endregion

    #region  Constructors 

    /// <summary>Initializes a new instance of the <see cref="OptionsCommandBase" /> class.</summary>
    /// <param name="name">The name used to identify this command.</param>
    /// <param name="settingsGroupName">Name of the settings group.</param>
    protected OptionsCommandBase(string name, string settingsGroupName)
      : base(name)
    {
      _settingsGroup = settingsGroupName;

      // Outline is the default layout; set DialogType before Execute runs to change it.
      _dialogType = SettingsDialogType.Outline;
    }

    #endregion

    #region  Properties 

    public string DialogTitle
    {
      get { return _dialogTitle; }
      set { _dialogTitle = value; }
    }

    public SettingsDialogType DialogType
    {
      get { return _dialogType; }
      set { _dialogType = value; }
    }

    #endregion

    #region  Methods 

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      OptionDialogInitializationEventArgs args;

      base.Execute(commandSource, arguments);

      args = new OptionDialogInitializationEventArgs(_settingsGroup);

      this.Application.NotifyOptionDialogInitializing(args);

      // Any result other than OK skips the settings-changed notification, so listeners are not
      // told of a change.
      if (this.ShowOptionsDialog(args) == DialogResult.OK)
      {
        this.Application.NotifySettingsChanged();
      }
    }

    protected virtual DialogResult ShowOptionsDialog(OptionDialogInitializationEventArgs args)
    {
      return SettingsDialog.ShowDialog(args.Categories, _dialogType, _dialogTitle);
    }

    #endregion
  }
}
