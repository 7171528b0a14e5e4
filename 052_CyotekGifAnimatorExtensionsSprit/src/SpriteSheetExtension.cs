/*
 * Adds a sprite sheet command to the application's Frames menu when the extension starts up.
 */
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Presentation;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.GifAnimator.Extensions.SpriteSheet
{
  public sealed class SpriteSheetExtension : Extension
  {
    #region Constructors

    public SpriteSheetExtension(IApplication application)
      : base(application)
    {
    }

    #endregion

    public override void Initialize(StartupMode startupMode)
    {
      base.Initialize(startupMode);
      ICommandBarItem item;
      item = this.Application.MenuItems[SR.Menu_Frames];

      // Both inserts use position 0, so the command ends up first, followed by the separator,
      // above the existing items.
      item.Items.InsertSeparator(0);
      item.Items.Insert<CreateSpriteSheetCommand>(0);
    }

  }
}
