/*
 * Saves every open document in one step by passing the application to
 * ApplicationActions.SaveAllDocuments, after the base command's Execute runs; it is bound to
 * Ctrl+Shift+S.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoRegister]
  public class SaveAllDocumentsCommand : Command
  {
    #region Constructors

    public SaveAllDocumentsCommand(IApplication application)
      : base(application, "SaveAllDocuments")
    {
      this.Accelerator = 'l';
      this.ShortcutKeys = Keys.Control | Keys.Shift | Keys.S;
      this.SmallImageName = "Icons.SaveAll.Small.png";
    }

    #endregion

    #region Overridden Methods

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      // How each document is saved, and what happens to documents that cannot be saved, is decided
      // by ApplicationActions.
      ApplicationActions.SaveAllDocuments(this.Application);
    }

    #endregion
  }
}
