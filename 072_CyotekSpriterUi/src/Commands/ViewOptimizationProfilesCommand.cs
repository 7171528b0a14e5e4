/*
 * Defines a command that opens a dialog for managing saved optimisation profile presets. Unlike
 * the sibling view commands, it sets no image or shortcut and opens a dialog instead of activating
 * a view.
 */
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.ResourceManager;
using Cyotek.PostProcessingRunner;

namespace Cyotek.Spriter.Ui.Commands
{
  [AutoLoad]
  public class ViewOptimizationProfilesCommand : CommandBase
  {
    #region Constructors

    public ViewOptimizationProfilesCommand()
      : base("Application.View.OptimizationProfiles")
    {
      this.Text = "Optimization &Profiles";
    }

    #endregion

    #region Methods

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      // Each run builds a new PresetManager for the optimisation profiles preset group, typed as
      // OptimizationProfile. The main form is passed as the owner of the dialog.
      new PresetManager(PresetNames.OptimisationProfiles, typeof(OptimizationProfile)).ShowManagerDialog(this.Application.MainForm);
    }

    #endregion
  }
}
