/*
 * Recent-items command over the application's recent file list. RecentFiles is cast to
 * RecentFilesCollection, so any other implementation throws during construction.
 */
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class RecentFilesCommand : RecentItemsCommand
  {
    #region  Public Constructors 

    public RecentFilesCommand(IApplication application)
      : base(application, StringResourceLoader.LookupString(5079), (RecentFilesCollection)application.RecentFiles)
    {
      this.Accelerator = 'f';
    }

    #endregion  Public Constructors 
  }
}
