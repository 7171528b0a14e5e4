/*
 * Asks every active view that can process actions to synchronize its colors.
 */
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  [Localizable(true)]
  public class SyncColorCommand : ApplicationCommand<IPaletteEditorApplication>
  {
    #region Constructors

    /// <inheritdoc />
    public SyncColorCommand()
      : base("S&yncCommand")
    {
      this.Accelerator = 'y';
      // Bound to Ctrl plus the open-bracket key.
      this.ShortcutKeys = System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.OemOpenBrackets;
      this.SmallImageName = ImageListManager.Keys.ArrowMerge;
    }

    #endregion

    #region Methods

    /// <inheritdoc />
    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      IApplication app;

      base.Execute(commandSource, arguments);

      app = this.Application;

      // Inactive views, and views whose interface does not implement IActionProcessor, are skipped
      // silently, so with no suitable view the command does nothing.
      foreach (IViewer view in app.Views)
      {
        if (app.IsViewActive(view))
        {
          if (view.Interface is IActionProcessor actionProcessor)
          {
            actionProcessor.Execute(ApplicationAction.SyncColors);
          }
        }
      }
    }

    #endregion
  }
}
