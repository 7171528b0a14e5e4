/*
 * Closes the active document without saving and reopens it from its stored FullPath.
 */
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;

namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class ReloadFileFromDiskCommand : WindowComponentCommand
  {
    #region  Public Constructors 

    public ReloadFileFromDiskCommand(IApplication application)
      : base(application, StringResourceLoader.LookupString(5106), WindowType.Document, WindowComponentCommandFlags.AllowSystemMdi | WindowComponentCommandFlags.AllowActiveType)
    {
      this.Accelerator = 'd';
    }

    #endregion Public Constructors

    #region  Protected Properties 

    protected override bool ShouldEnable
    {
      // The && evaluates the IPathEntity cast only after base.ShouldEnable passes, and a null or
      // empty FullPath keeps the command disabled.
      get { return base.ShouldEnable && !string.IsNullOrEmpty(((IPathEntity) base.Application.ActiveDocument).FullPath); }
    }
    #endregion

    #region  Methods 

    public override void Execute(CommandSource source, params object[] arguments)
    {
      base.Execute(source, arguments);

      IApplication application;
      IDocument doc;
      string path;

      application = base.Application;
      doc = application.ActiveDocument;
      // The path is captured before closing so that it can be passed to Open afterwards.
      path = ((IPathEntity)doc).FullPath;

      // Close with SaveChanges.No returning false means the document stayed open, and in that case
      // nothing is reopened.
      if (doc.Close(SaveChanges.No))
      {
        application.Open(path);
      }
    } 
    #endregion
  }
}
