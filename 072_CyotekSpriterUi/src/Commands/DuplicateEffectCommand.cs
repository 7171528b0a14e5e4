/*
 * Duplicates the first selected effect: the clone gets a fresh Guid and is shown in the properties
 * dialog. With nothing selected it shows a message instead, and after initialization the command's
 * Enabled state follows whether any effect is selected.
 */
using System.Linq;
using Cyotek.ApplicationServices;
using Cyotek.Collections;
using Cyotek.Spriter.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.Spriter.Ui.Commands
{
  [AutoLoad]
  public class DuplicateEffectCommand : CommandBase
  {
    #region Constructors

    public DuplicateEffectCommand()
      : base(Constants.IdCommandDuplicateEffect)
    {
      this.Text = Resources.DuplicateEffectCommand_Text;
      this.SmallImageName = Constants.ImageIdCommandDuplicateEffect;
      this.ToolTipText = Resources.DuplicateEffectCommand_ToolTip;
    }

    #endregion

    #region Overrides

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      var application = (ISpriterApplication)this.Application;
      Effect effect;

      // With several effects selected, only the first in the selection is duplicated.
      effect = application.SelectedEffects.FirstOrDefault();

      if (effect != null)
      {
        Effect clone;

        clone = effect.Clone();
        // Without a new Id the clone would keep the original's identifier.
        clone.Id = System.Guid.NewGuid();

        ProjectHelpers.ShowPropertiesDialog(clone);
      }
      else
      {
        MessageWindow.Show(Resources.DuplicateEffectCommand_NoEffectSelected, application.ProductName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Asterisk);
      }
    }

    public override void InitializationComplete()
    {
      base.InitializationComplete();

      ((ISpriterApplication)this.Application).SelectedEffects.CollectionChanged += this.SelectedEffects_CollectionChanged;
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Runs on every selection change, so Enabled only tracks the selection once
    /// InitializationComplete has subscribed this handler.
    /// </summary>
    private void SelectedEffects_CollectionChanged(object sender, ObservableCollectionChangedEventArgs<Effect> e)
    {
      this.Enabled = ((ISpriterApplication)this.Application).SelectedEffects.Any();
    }

    #endregion
  }
}
