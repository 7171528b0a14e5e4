using Cyotek.ApplicationServices;

namespace Cyotek.SitemapCreator.Addins.Ftp
{
  /// <summary>
  /// Gives the add-in's commands the running application.
  /// </summary>
  internal sealed class AddInManager
  {
    #region Static Fields

    public static readonly AddInManager Instance = new AddInManager();

    #endregion

    #region Properties

    public IApplication ApplicationInstance
    {
      get { return ServiceManager.Current.Application; }
    }

    #endregion
  }
}
