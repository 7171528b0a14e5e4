/*
 * Add-in base that casts the inherited host application to ICopyToolsApplication and looks up the
 * shared ProfileSet from ServiceManager.Current on every access.
 */
using Cyotek.ApplicationServices;

namespace Cyotek.CopyTools.ApplicationServices
{
  public abstract class CopyToolsAddin : AddinBase
  {
    #region Properties

    public ICopyToolsApplication Application
    {
      get { return (ICopyToolsApplication)base.Application; }
    }

    public ProfileSet ProfileSet
    {
      get { return ServiceManager.Current.GetService<ProfileSet>(); }
    }

    #endregion Properties
  }
}
