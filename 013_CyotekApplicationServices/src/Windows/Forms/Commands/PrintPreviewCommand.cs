/*
 * Edit command bound to the ShowPrintPreview application action, named "printPreview", with its
 * icon and 'v' as accelerator.
 */
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class PrintPreviewCommand : EditCommand
  {
    #region  Constructors 

    public PrintPreviewCommand(IApplication application)
      : base(application, "printPreview", ApplicationAction.ShowPrintPreview)
    {
      this.SmallImageName = "CyotekPrintPreview";
      this.Accelerator = 'v';
    }

    #endregion
  }
}
