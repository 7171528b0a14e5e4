/*
 * Offers an add-effect command whose drop-down lists each registered effect by name plus a final
 * all-effects entry, then opens the add-effect dialog for the current project. Attach keys each
 * entry by the effect's full type name, and Execute maps a chosen entry's key back through
 * EffectsManager.All to preselect that definition.
 */
using System.Linq;
using Cyotek.ApplicationServices;
using Cyotek.Spriter.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.Spriter.Ui.Commands
{
  [AutoLoad]
  public class AddEffectCommand : ListCommandBase
  {
    public AddEffectCommand() : base(Constants.IdCommandAddEffect)
    {
      this.Text = Resources.AddEffectsCommand_Text;
      this.SmallImageName = Constants.ImageIdCommandAddEffect;
      this.ToolTipText = Resources.AddEffectsCommand_ToolTip;
      this.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.E;
    }

    #region Overrides

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      IEffectDefinition effectDefinition;

      effectDefinition = null;

      if (arguments?.Length > 0)
      {
        // Only a drop-down item with a key picks a definition; the trailing all-effects entry has
        // a null key, so it and any other argument leave effectDefinition null.
        if (arguments[0] is ImageComboItem item && !string.IsNullOrEmpty(item.Key))
        {
          effectDefinition = EffectsManager.All[item.Key];
        }
      }

      ProjectHelpers.ShowAddEffectDialog(((ISpriterApplication)this.Application).Project, effectDefinition);
    }

    protected override void Attach()
    {
      CommandDropDownItemCollection items;

      items = this.Items;

      // Clearing first keeps a repeated attach from duplicating entries.
      items.Clear();

      foreach (var effect in EffectsManager.All.OrderBy(e => e.Name))
      {
        items.Add(new CommandDropDownItem
        {
          Text = effect.Name,
          Image = effect.SmallImage,
          Key = effect.GetType().FullName
        });
      }

      items.Add(new CommandDropDownItem
      {
        Text = Resources.AddEffectsCommand_All,
        Image = this.SmallImage,
        Key = null,
        BeginGroup = true,
        ShortcutKeys = this.ShortcutKeys
      });

      base.Attach();
    }

    #endregion
  }
}
