/*
 * Opens the templates dialog for the current palette, passing the application's settings cast to
 * the editor settings type.
 */
using Cyotek.ColorPaletteEditor.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  public class TemplatesCommand : PaletteCommand
  {
    #region Constructors

    public TemplatesCommand()
      : base("T&emplates")
    {
      this.Accelerator = 't';
      this.SmallImageName = ImageListManager.Keys.Template;
    }

    #endregion

    #region Methods

    public override void Execute(Cyotek.ApplicationServices.CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      IPaletteEditorApplication app;

      app = this.Application;

      // ShowDialog keeps the dialog modal, and the using block disposes it once it closes.
      using (TemplatesDialog dialog = new TemplatesDialog(app.Palette, (IPaletteEditorSettings)app.Settings))
      {
        dialog.ShowDialog();
      }
    }

    #endregion
  }
}
