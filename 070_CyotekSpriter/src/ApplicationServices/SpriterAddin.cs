/*
 * Gives addins typed access to the running Spriter application and current project, both looked up
 * from the shared service manager on every read.
 */
using Cyotek.ApplicationServices;

namespace Cyotek.Spriter.ApplicationServices
{
  public abstract class SpriterAddin : AddinBase
  {
    #region Properties

    public ISpriterApplication Application
    {
      get { return (ISpriterApplication) Cyotek.ApplicationServices.ServiceManager.Current.Application; }
    }

    public SpriterProject Project
    {
      get { return ServiceManager.Current.GetService<SpriterProject>(); }
    }
    #endregion
  }
}
