/*
 * Closes every open document through the application's document collection, prompting about
 * unsaved changes; it derives from plain Command, so unlike the single-document close command it
 * has no active-window enable logic of its own.
 */
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Windows.Forms.Properties;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoRegister]
  public class CloseAllDocumentsCommand : Command
  {
    #region  Constructors

    public CloseAllDocumentsCommand(IApplication application)
      : base(application, Resources.CloseAllDocumentsCommand_Name)
    {
      this.Accelerator = 'e';
      this.SmallImageName = Resources.CloseAllDocumentsCommand_SmallImageName;
    }

    #endregion  Constructors

    #region  Methods

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);
      this.Application.Documents.CloseAll(SaveChanges.Prompt);
    }

    #endregion  Methods
  }
}
