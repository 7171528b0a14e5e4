/*
 * Saves the active document. It is set up with SaveAs, but switches to a plain Save for one call
 * when the document reports Save among its options. The configured option is restored afterwards,
 * so every Execute starts again from SaveAs.
 */
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  [AutoRegister]
  public class SaveActiveDocumentCommand : SaveDocumentCommand
  {
    #region Constructors

    public SaveActiveDocumentCommand(IApplication application)
      : base(application, "SaveActiveDocument", false, SaveOption.SaveAs)
    {
      this.Accelerator = 's';
      this.ShortcutKeys = Keys.Control | Keys.S;
      this.SmallImageName = "Icons.Save.Small.png";
    }

    #endregion

    #region Properties

    protected override bool ShouldEnable
    {
      get
      {
        IDocument activeDocument;
        bool result;

        activeDocument = this.Application.ActiveDocument;

        // The command is enabled if the base command would enable it, or else if an active
        // document exists whose options include the Save flag.
        if (base.ShouldEnable)
        {
          result = true;
        }
        else if (activeDocument != null)
        {
          // This is a flags test: an option value of Save | SaveAs gives a nonzero result and
          // enables the command, while SaveAs alone gives zero.
          result = (activeDocument.GetSaveOption() & SaveOption.Save) != 0;
        }
        else
        {
          result = false;
        }

        return result;
      }
    }

    #endregion

    #region Overridden Methods

    public override void Execute(CommandSource source, params object[] arguments)
    {
      SaveOption save;

      save = this.SaveOption;

      if ((this.Application.ActiveDocument.GetSaveOption() & SaveOption.Save) != 0)
      {
        this.SaveOption = SaveOption.Save;
      }

      // The finally block puts back the saved option even if the base save throws, so a temporary
      // Save never carries into the next call.
      try
      {
        base.Execute(source, arguments);
      }
      finally
      {
        this.SaveOption = save;
      }
    }

    #endregion
  }
}
