/*
 * Recent-items command over the application's recent folders. The constructor casts these to
 * RecentFilesCollection, so the cast throws for any other type.
 */
namespace Cyotek.ApplicationServices.Windows.Forms.Commands
{
  public class RecentFoldersCommand : RecentItemsCommand
  {
    #region Constructors

    public RecentFoldersCommand(IApplication application)
      : base(application, "RecentFoldersCommand_Text", (RecentFilesCollection)application.RecentFolders)
    {
      this.Accelerator = 'e';
    }

    #endregion
  }
}
