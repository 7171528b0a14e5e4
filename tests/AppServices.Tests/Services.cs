using Cyotek.ApplicationServices;

namespace AppServices.Tests
{
  internal static class Services
  {
    #region Methods

    // ServiceManager allows one instance per process; the tests share it.
    public static ServiceManager EnsureCreated()
    {
      lock (typeof(Services))
      {
        return ServiceManager.Current ?? new ServiceManager(StartupMode.Silent);
      }
    }

    #endregion
  }
}
