/*
 * Registers the effect builder with the host: on a full startup it places EffectBuilderCommand in
 * the Effects menu right after RepeatLastEffectCommand.
 */
using Cyotek.ApplicationServices;
using Cyotek.GifAnimator.Extensions.EffectBuilder;

namespace Cyotek.GifAnimator.Extensions.EffectBuilder
{
    public class EffectBuilderExtension : Extension
    {
        #region Constructors

        public EffectBuilderExtension(IApplication application)
            : base(application)
        {
        }

        #endregion

        #region Methods

        public override void Initialize(StartupMode startupMode)
        {
            base.Initialize(startupMode);

            // A Quick startup skips the menu change entirely.
            if (startupMode != StartupMode.Quick)
            {
                ICommandBarItem effectsMenu;
                int index;

                effectsMenu = this.Application.MenuItems["Menu.Effects"];
                index = effectsMenu.Items.IndexOf<Cyotek.GifAnimator.ApplicationServices.Commands.RepeatLastEffectCommand>();

                // Example: if the repeat-last-effect item sits at index 2, the builder goes in at
                // 3. If that item is missing, the builder goes at the top, index 0.
                if (index == -1)
                {
                    index = 0;
                }
                else
                {
                    index++;
                }

                effectsMenu.Items.Insert<EffectBuilderCommand>(index, true);
            }
        }

        #endregion
    }
}
